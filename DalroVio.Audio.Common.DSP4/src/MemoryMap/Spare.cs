/*
 * Entry at offset 0x04 within the spare debug area with Size 0x20, ending at 0x24 of that area's
 * 0x40.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class Spare : SpareDebugArea
    {
        private const int SPARE_OFFSET = 0x04;

        public Spare(PresetNumberEnum presetAreaId) : base(presetAreaId)
        {
            CalculateStart();
            AddressOffset = SPARE_OFFSET;
            Size = 0x20;
        }


    }
}
