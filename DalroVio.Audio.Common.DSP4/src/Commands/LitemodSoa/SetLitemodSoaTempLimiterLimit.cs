namespace DalroVio.Audio.Common.DSP4.Commands.LitemodSoa
{
    /// <summary>
    /// Writes the Litemod SOA temperature limiter limit.
    /// </summary>
    public class SetLitemodSoaTempLimiterLimit : BaseCommand
    {
        public float Value { get; private set; }

        public SetLitemodSoaTempLimiterLimit(float value)
        {
            Value = value;
        }
    }
}
