/*
 * Selects one portion of a channel's FIR taps, with portions 0x200 apart and Size equal to
 * tapsCount times 4; portion 2 gives offset 0x400, and 128 taps give Size 0x200.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class ChannelTapsPortionAddresses : ChannelTapsVectorAddresses
    {
        private const uint tapSize =0x04;
        private const uint OFFSET = 0x00;

        public ChannelTapsPortionAddresses(uint channelId, PresetNumberEnum presetAreaId, uint portionNumber, int tapsCount) : base(channelId, presetAreaId)
        {
            CalculateStart();
            AddressOffset = portionNumber * 0x200;
            Size = (ushort)(tapsCount * tapSize);
        }
    }
}
