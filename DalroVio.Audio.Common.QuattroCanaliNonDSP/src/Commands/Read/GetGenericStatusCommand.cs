namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands.Read
{
    /// <summary>
    /// Reads the device's generic status (alarms, mains, temperatures). It takes no parameters.
    /// </summary>
    public class GetGenericStatusCommand : BaseCommand
    {

    }
}
