/*
 * Covers both channel gain words in one range: offset 0x400 with Size 8 spans 0x400 to 0x408,
 * where ChannelOutputDelay starts.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class ChannelGainAreaAddresses : OutputChannelStruct
    {
        private const int OUTPUT_GAIN_OFFSET = 0x0400;

        public ChannelGainAreaAddresses(uint channelId, PresetNumberEnum presetAreaId) : base(channelId, presetAreaId)
        {
            CalculateStart();
            AddressOffset = OUTPUT_GAIN_OFFSET;
            Size = 0x8;
        }
    }
}
