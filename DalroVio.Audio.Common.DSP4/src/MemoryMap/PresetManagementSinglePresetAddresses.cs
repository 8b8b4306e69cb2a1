/*
 * Addresses one 43-byte record of the preset management table at presetId × 43; presetId 2 starts
 * at byte 86 of the table.
 */
namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    public class PresetManagementSinglePresetAddresses : PresetManagementAreaAddresses
    {
        private const int PRESET_MANAGEMENT_OFFSET = 43;

        public PresetManagementSinglePresetAddresses(PresetNumberEnum presetAreaId, uint presetId)
        {
            CalculateStart();
            AddressOffset = PRESET_MANAGEMENT_OFFSET * presetId;
            Size = PRESET_MANAGEMENT_OFFSET;
        }
    }
}
