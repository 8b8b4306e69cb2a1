namespace DalroVio.Audio.Common.DSP4.Commands.LitemodSoa
{
    /// <summary>
    /// Reads the Litemod SOA high frequency limiter threshold.
    /// </summary>
    public class GetLitemodSoaHiFreqLimiterTh : BaseCommand
    {
    }
}
