/*
 * Tap vector at offset 0x28 of a channel's FIR struct; it sets no Size, so the value left by the
 * base constructors stands.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class ChannelTapsVectorAddresses : OutputFirStruct
    {
        private const uint FIR_DEFINITION_OFFSET = 0x28;

        public ChannelTapsVectorAddresses(uint channelId, PresetNumberEnum presetAreaId) : base(channelId, presetAreaId)
        {
            CalculateStart();
            AddressOffset = FIR_DEFINITION_OFFSET;
        }
    }
}
