/*
 * Addresses 119 bytes at 0xA00E in a chosen preset, following the 8-byte preset locking area and
 * ending at 0xA085.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class PresetOutputEqLockingArea : PresetArea
    {
        private const int PRESET_LOCKING_AREA_OFFSET = 0xA00E;

        public PresetOutputEqLockingArea(PresetNumberEnum presetAreaId) : base(presetAreaId)
        {
            CalculateStart();
            AddressOffset = PRESET_LOCKING_AREA_OFFSET;
            Size = 119;
        }
    }
}
