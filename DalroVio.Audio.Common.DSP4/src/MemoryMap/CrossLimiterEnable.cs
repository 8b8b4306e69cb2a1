/*
 * Size 4 enable at offset 0x24 under the channel limiter filter, inside the 0x10 to 0x28 range
 * that LimiterPowerEnable spans.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class CrossLimiterEnable : ChannelLimiterFilter
    {
        private const int CROSSLIMITER_ENABLE_OFFSET = 0x24;

        public CrossLimiterEnable(uint channelId, PresetNumberEnum presetAreaId) : base(channelId, presetAreaId)
        {
            CalculateStart();
            AddressOffset = CROSSLIMITER_ENABLE_OFFSET;
            Size = 0x04;
        }
    }
}
