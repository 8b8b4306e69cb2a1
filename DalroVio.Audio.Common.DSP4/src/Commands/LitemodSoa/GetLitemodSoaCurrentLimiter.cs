namespace DalroVio.Audio.Common.DSP4.Commands.LitemodSoa
{
    /// <summary>
    /// Reads the Litemod SOA current limiter threshold.
    /// </summary>
    public class GetLitemodSoaCurrentLimiter : BaseCommand
    {
    }
}
