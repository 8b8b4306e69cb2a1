namespace DalroVio.Audio.Common.DSP4.Commands.LitemodSoa
{
    /// <summary>
    /// Writes the Litemod SOA temperature limiter maximum.
    /// </summary>
    public class SetLitemodSoaTempLimiterMax : BaseCommand
    {
        public float Value { get; private set; }

        public SetLitemodSoaTempLimiterMax(float value)
        {
            Value = value;
        }
    }
}
