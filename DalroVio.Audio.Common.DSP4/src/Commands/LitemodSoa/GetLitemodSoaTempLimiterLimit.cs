namespace DalroVio.Audio.Common.DSP4.Commands.LitemodSoa
{
    /// <summary>
    /// Reads the Litemod SOA temperature limiter limit.
    /// </summary>
    public class GetLitemodSoaTempLimiterLimit : BaseCommand
    {
    }
}
