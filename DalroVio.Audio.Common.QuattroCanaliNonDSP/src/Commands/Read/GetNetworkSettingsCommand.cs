namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands.Read
{
    /// <summary>
    /// Reads the addressing mode and IPv4 settings of the device. It takes no parameters.
    /// </summary>
    public class GetNetworkSettingsCommand : BaseCommand
    {

    }
}
