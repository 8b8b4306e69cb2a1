namespace DalroVio.Audio.Common.DSP4.Commands.LitemodSoa
{
    /// <summary>
    /// Writes the Litemod SOA clip limiter threshold.
    /// </summary>
    public class SetLitemodSoaClipLimiter : BaseCommand
    {
        public float Value { get; private set; }

        public SetLitemodSoaClipLimiter(float value)
        {
            Value = value;
        }
    }
}
