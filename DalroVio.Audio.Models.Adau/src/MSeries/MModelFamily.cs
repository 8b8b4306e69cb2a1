/*
 * Base M-series device family. Its constructor turns on preset locking, including single-preset
 * locking. GetSlots offers two writable memories of four presets each: a list file and EEPROM.
 */
using DalroVio.Entities;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.Adau.MSeries
{
    public class MModelFamily : DeviceFamily
    {
        /// <summary>
        /// Parameterless use gets this family's own GUID; subclasses call the string constructor
        /// with theirs and then overwrite Description.
        /// </summary>
        public MModelFamily() : this("{F41473AC-CF99-4BC6-87CA-37E0EC716030}")
        {
        }

        public MModelFamily(string guid) : base(guid)
        {
            this.Description = "M Series";
            this.HandlesPresetLocking = true;
            this.m_HandlesSinglePresetLocking = true;
        }

        /// <summary>
        /// A new array and new slot objects are built on each call, so changes to the returned
        /// slots do not carry over to later calls.
        /// </summary>
        public override DeviceFamilyMemorySlot[] GetSlots()
        {
            return new DeviceFamilyMemorySlot[]
            {
                new DeviceFamilyMemorySlot
                {
                    Description = "ListFile",
                    MemoryAccess = MemoryAccessEnum.Write,
                    MemoryType = MemoryTypeEnum.List,
                    NumberOfPresets = 4
                },
                new DeviceFamilyMemorySlot
                {
                    Description = "EEPROM",
                    MemoryAccess = MemoryAccessEnum.Write,
                    MemoryType = MemoryTypeEnum.Eeprom,
                    NumberOfPresets = 4,
                }
            };
        }

        public override string OfficialProductFamily
        {
            get { return "M-SERIES"; }
        }

        public override string PresetFolder
        {
            get { return "M-Series"; }
        }
    }
}
