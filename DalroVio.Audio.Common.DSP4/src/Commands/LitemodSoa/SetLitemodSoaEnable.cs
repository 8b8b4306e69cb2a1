namespace DalroVio.Audio.Common.DSP4.Commands.LitemodSoa
{
    /// <summary>
    /// Turns the Litemod SOA protection on or off.
    /// </summary>
    public class SetLitemodSoaEnable : BaseCommand
    {
        public bool Enable { get; private set; }

        public SetLitemodSoaEnable(bool enable)
        {
            Enable = enable;
        }
    }
}
