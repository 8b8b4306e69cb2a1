namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands.Write
{
    /// <summary>
    /// Stores the network settings sent before in the device's configuration memory. It takes no parameters.
    /// </summary>
    public class StoreNetworkSettingsCommand : BaseCommand
    {

    }
}
