using DalroVio.Entities;

namespace IPALProtocol.Commands;

/// <summary>
/// Restores a unit found with an invalid serial into the empty "serial only" state; once it is
/// accepted the unit is removed from the host's list, to be found again.
/// </summary>
public class FixSerialCommand : Command
{
    public FixSerialCommand()
    {
    }
}
