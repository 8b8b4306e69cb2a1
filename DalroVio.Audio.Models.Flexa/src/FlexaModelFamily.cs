using DalroVio.Entities;

namespace DalroVio.Audio.Models.Flexa
{
    /// <summary>
    /// Device family shared by every Flexa-based amplifier series (Quattrocanali, Duecanali,
    /// Ottocanali, T and X series): the series families derive from it unchanged, so they share
    /// the family id and the preset memory layout, with preset manager support.
    /// </summary>
    public class FlexaModelFamily : DeviceFamily, ISupportPresetManager
    {
        public override string OfficialProductFamily => "FLEXA";

        /// <summary>
        /// The family identifier is a fixed string passed to the base class.
        /// </summary>
        public FlexaModelFamily() : base("{AA0E7C1A-2E73-4311-A7C6-99BAE0A98B90}", null)
        {
            Description = "Flexa";
        }

        /// <summary>
        /// Two slots: the read-only list of presets on the device and its read-write storage.
        /// Both report zero presets, the device keeps the count itself.
        /// </summary>
        public override DeviceFamilyMemorySlot[] GetSlots()
        {
            return new[]
            {
                new DeviceFamilyMemorySlot
                {
                    Description = "ListFile",
                    MemoryAccess = MemoryAccessEnum.READ_ONLY,
                    MemoryType = MemoryTypeEnum.PRESET,
                    NumberOfPresets = 0
                },
                new DeviceFamilyMemorySlot
                {
                    Description = "STORAGE",
                    MemoryAccess = MemoryAccessEnum.ReadWrite,
                    MemoryType = MemoryTypeEnum.Flash,
                    NumberOfPresets = 0
                }
            };
        }
    }
}
