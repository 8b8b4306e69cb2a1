namespace DalroVio.Audio.Common.DSP4.MemoryMap
{
    /// <summary>
    /// Hosts the 4 digits password structure used to protect the preset slots.
    /// Bytes content explanation:
    /// [0]: 4 digits, max value allowed 9999d.
    /// [1]: reserved, set to 0
    /// </summary>
    public class PreseSlotPassword : PresetManagementAreaAddresses
    {
        /// <summary>
        /// The record length must equal PresetManagementSinglePresetAddresses' 43, or passwords
        /// fall into the wrong preset record.
        /// </summary>
        private const int PRESET_MANAGEMENT_OFFSET = 43;
        private const int PASSWORD_OFFSET = 31;
        public PreseSlotPassword(uint presetId)
        {
            CalculateStart();
            // The password sits 31 bytes into each preset record, so preset 2 gives 31 + 86 = 117.
            AddressOffset = PASSWORD_OFFSET + PRESET_MANAGEMENT_OFFSET * presetId;
            Size = 2;
        }
    }
}
