/*
 * Addresses 8 bytes at 0xA006 in a chosen preset, between the channel locking area and the
 * output-EQ locking area at 0xA00E.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class PresetLockingArea : PresetArea
    {
        private const int PRESET_LOCKING_AREA_OFFSET = 0xA006;

        public PresetLockingArea(PresetNumberEnum presetAreaId) : base(presetAreaId)
        {
            CalculateStart();
            AddressOffset = PRESET_LOCKING_AREA_OFFSET;
            Size = 8;
        }
    }
}
