namespace DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands.Read
{
    /// <summary>
    /// Reads whether the device is on or in standby. It takes no parameters.
    /// </summary>
    public class GetOnOffCommand : BaseCommand
    {

    }
}
