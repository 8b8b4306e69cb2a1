namespace DalroVio.Audio.Common.DSP4.Commands.Input
{
    /// <summary>
    /// Reads the input mute and polarity.
    /// </summary>
    public class GetInputMuteAndPolarity : BaseCommand
    {
    }
}
