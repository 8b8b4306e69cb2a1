namespace DalroVio.Audio.Common.DSP4.Commands.Input
{
    /// <summary>
    /// Turns the input pink noise generator on or off.
    /// </summary>
    public class SetInputPinkNoiseEnable : BaseCommand
    {
        public bool Enable { get; private set; }

        public SetInputPinkNoiseEnable(bool enable)
        {
            Enable = enable;
        }
    }
}
