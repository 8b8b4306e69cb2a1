/*
 * Limiter filter block at offset 0x300 of an output channel struct with Size 0x10;
 * LimiterPowerEnable and CrossLimiterEnable derive from it.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class ChannelLimiterFilter : OutputChannelStruct
    {
        private const int CHANNEL_FILTER_OFFSET = 0x300;
        public ChannelLimiterFilter(uint channelId, PresetNumberEnum presetAreaId) : base(channelId, presetAreaId)
        {
            CalculateStart();
            AddressOffset = CHANNEL_FILTER_OFFSET;
            Size = 0x10;
        }
    }
}
