/*
 * FIR struct at offset 0x418 of an output channel struct with Size 8; FirEnabled, ChannelFirLen
 * and the tap vector classes derive from it.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class OutputFirStruct : OutputChannelStruct
    {
        private const uint FIR_STRUCT_OFFSET = 0x418;

        public OutputFirStruct(uint channelId, PresetNumberEnum presetAreaId) : base(channelId, presetAreaId)
        {
            CalculateStart();
            AddressOffset = FIR_STRUCT_OFFSET;
            Size = 0x08;
        }
    }
}
