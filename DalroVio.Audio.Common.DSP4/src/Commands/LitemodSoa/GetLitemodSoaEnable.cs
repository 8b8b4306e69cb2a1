namespace DalroVio.Audio.Common.DSP4.Commands.LitemodSoa
{
    /// <summary>
    /// Reads the Litemod SOA enable flag.
    /// </summary>
    public class GetLitemodSoaEnable : BaseCommand
    {
    }
}
