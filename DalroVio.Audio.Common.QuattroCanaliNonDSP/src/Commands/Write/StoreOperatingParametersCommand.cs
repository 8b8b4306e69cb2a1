namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands.Write
{
    /// <summary>
    /// Stores the operating parameters set so far in the device's configuration memory. It takes no parameters.
    /// </summary>
    public class StoreOperatingParametersCommand : BaseCommand
    {

    }
}
