namespace DalroVio.Audio.Common.DSP4.Commands.Input
{
    /// <summary>
    /// Turns the input latency compensation on or off.
    /// </summary>
    public class SetInputLatencyCompensation : BaseCommand
    {
        public bool Value { get; private set; }

        public SetInputLatencyCompensation(bool value)
        {
            Value = value;
        }
    }
}
