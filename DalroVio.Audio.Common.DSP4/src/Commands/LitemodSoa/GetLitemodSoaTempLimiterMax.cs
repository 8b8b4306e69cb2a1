namespace DalroVio.Audio.Common.DSP4.Commands.LitemodSoa
{
    /// <summary>
    /// Reads the Litemod SOA temperature limiter maximum.
    /// </summary>
    public class GetLitemodSoaTempLimiterMax : BaseCommand
    {
    }
}
