namespace DalroVio.Audio.Common.DSP4.Commands.LitemodSoa
{
    /// <summary>
    /// Reads the Litemod SOA clip limiter threshold.
    /// </summary>
    public class GetLitemodSoaClipLimiter : BaseCommand
    {
    }
}
