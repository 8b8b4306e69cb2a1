
/*
 * Spare debug area at offset 0xE050 of a preset area with Size 0x40, after the input processing
 * parameters at 0xE030.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class SpareDebugArea : PresetArea
    {
        private const int SPARE_DEBUG_OFFSET = 0xE050;

        public SpareDebugArea(PresetNumberEnum presetAreaId) : base(presetAreaId)
        {
            CalculateStart();
            AddressOffset = SPARE_DEBUG_OFFSET;
            Size = 0x40;
        }


    }
}
