/*
 * Power-enable range at offset 0x10 under the channel limiter filter with Size 0x18, spanning 0x10
 * to 0x28 and containing CrossLimiterEnable at 0x24.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class LimiterPowerEnable : ChannelLimiterFilter
    {
        private const int POWER_ENABLE_OFFSET = 0x10;

        public LimiterPowerEnable(uint channelId, PresetNumberEnum presetAreaId) : base(channelId, presetAreaId)
        {
            CalculateStart();
            AddressOffset = POWER_ENABLE_OFFSET;
            Size = 0x18;
        }
    }
}
