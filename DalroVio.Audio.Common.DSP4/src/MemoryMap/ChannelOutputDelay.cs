/*
 * Output delay entry at offset 0x408 of the channel struct with Size 4, right after the Size 8
 * gain area at 0x400.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class ChannelOutputDelay : OutputChannelStruct
    {
        private const uint OUTPUT_DELAY_OFFSET = 0x408;

        public ChannelOutputDelay(uint id, PresetNumberEnum presetAreaId) : base(id, presetAreaId)
        {
            CalculateStart();

            AddressOffset = OUTPUT_DELAY_OFFSET;
            Size = 0x04;
        }
    }
}
