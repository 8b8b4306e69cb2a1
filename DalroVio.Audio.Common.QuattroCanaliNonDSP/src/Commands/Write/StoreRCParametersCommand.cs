namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands.Write
{
    /// <summary>
    /// Stores the remote-control parameters (such as the name) in the device's configuration memory. It takes no parameters.
    /// </summary>
    public class StoreRCParametersCommand : BaseCommand
    {

    }
}
