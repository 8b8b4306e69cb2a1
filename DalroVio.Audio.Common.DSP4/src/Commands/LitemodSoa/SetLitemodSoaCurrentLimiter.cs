namespace DalroVio.Audio.Common.DSP4.Commands.LitemodSoa
{
    /// <summary>
    /// Writes the Litemod SOA current limiter threshold.
    /// </summary>
    public class SetLitemodSoaCurrentLimiter : BaseCommand
    {
        public float Value { get; private set; }

        public SetLitemodSoaCurrentLimiter(float value)
        {
            Value = value;
        }
    }
}
