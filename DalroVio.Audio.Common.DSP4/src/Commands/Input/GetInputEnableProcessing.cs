namespace DalroVio.Audio.Common.DSP4.Commands.Input
{
    /// <summary>
    /// Reads the input processing enable flags.
    /// </summary>
    public class GetInputEnableProcessing : BaseCommand
    {
    }
}
