/*
 * Describes the device family that every 504 model returns from DeviceFamily. It enables preset
 * locking, including single-preset locking. It lists two read-write memory slots and points preset
 * loading to the "DCell" folder.
 */
using DalroVio.Adau;
using DalroVio.Entities;
using DalroVio.Globalization;
using DalroVio.Graphics.Enums;

namespace DalroVio.Audio.Models.Adau.DCell
{
    public class DCellModelFamily : DeviceFamily, ISupportPresetManager
    {
        /// <summary>
        /// The default constructor always uses this fixed GUID, so every family instance the models
        /// create carries the same identity.
        /// </summary>
        public DCellModelFamily() : this("{670254BB-E2C4-4B19-8610-218380EEABAE}")
        {
        }

        public DCellModelFamily(string guid) : base(guid, null)
        {
            base.Description = "DCell Series";
            base.HandlesPresetLocking = true;
            // Sets the base class's protected field directly, turning on single-preset locking
            // alongside HandlesPresetLocking.
            this.m_HandlesSinglePresetLocking = true;
        }

        /// <summary>
        /// Each call builds a new array of two slots, a LUT list file and an EEPROM, with 4 presets
        /// each, for 8 presets in total.
        /// </summary>
        public override DeviceFamilyMemorySlot[] GetSlots() => new DeviceFamilyMemorySlot[]
        {
            new() { Description = "ListFile", MemoryAccess = MemoryAccessEnum.ReadWrite, MemoryType = MemoryTypeEnum.Lut, NumberOfPresets = 4 },
            new() { Description = "EEPROM", MemoryAccess = MemoryAccessEnum.ReadWrite, MemoryType = MemoryTypeEnum.Eeprom, NumberOfPresets = 4},
        };

        public override string OfficialProductFamily
        {
            get
            {
                return "D-Cell-Series";
            }
        }

        public override string PresetFolder
        {
            get
            {
                // Matches the "DCell" folder name the models and plugin pass to
                // PresetHelper.LoadDefaultPresets.
                return "DCell";
            }
        }
    }
}
