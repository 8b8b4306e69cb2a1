namespace DalroVio.Audio.Common.DSP4.Commands.LitemodSoa
{
    /// <summary>
    /// Writes the Litemod SOA high frequency limiter threshold.
    /// </summary>
    public class SetLitemodSoaHiFreqLimiterTh : BaseCommand
    {
        public float Value { get; private set; }

        public SetLitemodSoaHiFreqLimiterTh(float value)
        {
            Value = value;
        }
    }
}
