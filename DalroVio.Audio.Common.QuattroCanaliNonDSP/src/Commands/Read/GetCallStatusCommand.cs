namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands.Read
{
    /// <summary>
    /// Reads the device's call status. It takes no parameters.
    /// </summary>
    public class GetCallStatusCommand : BaseCommand
    {

    }
}
