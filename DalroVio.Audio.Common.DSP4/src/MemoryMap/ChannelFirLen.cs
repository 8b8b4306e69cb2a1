/*
 * Entry at offset 0x04 inside a channel's output FIR struct with Size 4, right after FirEnabled at
 * 0x00.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class ChannelFirLen : OutputFirStruct
    {
        private const uint FIR_LEN_OFFSET = 0x04;

        public ChannelFirLen(uint channelId, PresetNumberEnum presetAreaId) : base(channelId, presetAreaId)
        {
            CalculateStart();
            AddressOffset = FIR_LEN_OFFSET;
            Size = 0x04;
        }
    }
}
