namespace DalroVio.Audio.Common.DSP4.Commands.Input
{
    /// <summary>
    /// Disables one block of input equalizer filters.
    /// </summary>
    public class DisableFiltersBlock : BaseCommand
    {
        public uint BlockId { get; private set; }

        public DisableFiltersBlock(uint blockId)
        {
            BlockId = blockId;
        }
    }
}
