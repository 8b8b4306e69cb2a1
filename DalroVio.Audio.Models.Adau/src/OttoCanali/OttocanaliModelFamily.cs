/*
 * Describes one device family to the DeviceFamily base: a fixed identifier, display text, enabled
 * preset-locking flags, product family and preset folder names, and its memory slots.
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Models.Adau.OttoCanali
{
    public class OttocanaliModelFamily : DeviceFamily, ISupportPresetManager
    {
        public OttocanaliModelFamily() : base("{2518CD17-B8F9-4765-9DA5-6526793FFBCB}", null)
        {
            Description = "Ottocanali 1204";

            // Both flags are set in the constructor, so every instance starts with both kinds of
            // preset locking enabled.
            HandlesPresetLocking = true;
            m_HandlesSinglePresetLocking = true;
        }

        public override string OfficialProductFamily => "OTTOCANALI-SERIES";

        public override string PresetFolder => "Ottocanali";

        /// <summary>
        /// Each call builds a fresh two-element array, so one caller's changes don't reach
        /// another's; both slots are read-only and hold four presets.
        /// </summary>
        public override DeviceFamilyMemorySlot[] GetSlots()
        {
            var slots = new DeviceFamilyMemorySlot[2];
            slots[0] = new DeviceFamilyMemorySlot()
            {
                Description = "ListFile",
                MemoryAccess = MemoryAccessEnum.Read,
                MemoryType = MemoryTypeEnum.NoMemory,
                NumberOfPresets = 4
            };
            slots[1] = new DeviceFamilyMemorySlot()
            {
                Description = "EEPROM",
                MemoryAccess = MemoryAccessEnum.Read,
                MemoryType = MemoryTypeEnum.PSeq,
                NumberOfPresets = 4
            };
            return slots;
        }
    }
}
