/*
 * Per-channel, per-preset entry at offset 0x410 of the output channel struct with Size 8, ending
 * at 0x418, where OutputFirStruct begins.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class ChannelApparentInpedance : OutputChannelStruct
    {
        private const int APPARENT_IMPEDANCE_OFFSET = 0x0410;
        public ChannelApparentInpedance(uint channelId, PresetNumberEnum presetAreaId) : base(channelId, presetAreaId)
        {
            CalculateStart();
            AddressOffset = APPARENT_IMPEDANCE_OFFSET;
            Size = 8;
        }
    }
}
