namespace DalroVio.Audio.Common.DSP4.Commands.Input
{
    /// <summary>
    /// Writes the input mute and polarity.
    /// </summary>
    public class SetInputMuteAndPolarity : BaseCommand
    {
        public bool Mute { get; private set; }
        public bool Polarity { get; private set; }

        public SetInputMuteAndPolarity(bool mute, bool polarity)
        {
            Mute = mute;
            Polarity = polarity;
        }
    }
}
