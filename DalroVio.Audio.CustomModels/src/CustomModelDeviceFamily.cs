/*
 * Models a device family whose capabilities all follow from one DspType value fixed at
 * construction. The constructor stores the type, description and manufacturer id, sets both
 * preset-locking flags to true, and then builds MemorySlots from GetSlots. Each type-dependent
 * member switches on DspType: slot layout, high-DSP status, product family name, lock support and
 * preset folder. Types that no switch lists fall to a default: two read-only four-preset slots,
 * empty strings, or false.
 */
using System;
using DalroVio.Entities;

namespace DalroVio.Audio.CustomModels
{
    public class CustomModelDeviceFamily : DeviceFamily, ICustomDeviceFamily, IComparable
    {
        private string m_manufId;
        public override string ManufacturerId { get { return m_manufId; } }

        public CustomModelDeviceFamily(string guid, string description, 
            DspType dspType, string manufId) : base(guid, null)
        {
            DspType = dspType;
            Description = description;
            m_manufId = manufId;
            HandlesPresetLocking = true;
            m_HandlesSinglePresetLocking = true;
            // This must run after DspType is assigned, because GetSlots switches on it. If it ran
            // earlier, it would see the enum's default value and could build the wrong slot
            // layout.
            MemorySlots = this.GetSlots();
        }

        /// <summary>
        /// The largest int, so no other family can report a higher position than this one.
        /// </summary>
        public override int OrderPosition { get { return Int32.MaxValue; } }
        /// <summary>
        /// The private setter means only this class's constructor assigns it, so every switch below
        /// sees the same value for the object's whole lifetime.
        /// </summary>
        public DspType DspType { get; private set; }

        public override bool HasHighDsp
        {
            get { return this.DspType == DspType.DIGIMOD_DSP_D || this.DspType == DspType.DIGIMOD_PLUS; }
        }

        /// <summary>
        /// Builds a new array on each call, so changing the result does not alter MemorySlots. For
        /// example, DSP_LITE gives two read-only slots of 10 presets each, DSP_LITE_PLUS gives two
        /// slots of 50, the ICEPOWER mono and stereo types give none, and any other type gives two
        /// read-only slots of 4.
        /// </summary>
        public override DeviceFamilyMemorySlot[] GetSlots()
        {
            switch (this.DspType)
            {
                case DspType.DSP_LITE: return
                    new DeviceFamilyMemorySlot[] {
                    new DeviceFamilyMemorySlot() {
                        Description = "ListFile",
                        MemoryAccess = MemoryAccessEnum.RO,
                        MemoryType = MemoryTypeEnum.PRESET,
                        NumberOfPresets = 10
                    },
                    new DeviceFamilyMemorySlot() {
                        Description = "EEPROM",
                        MemoryAccess = MemoryAccessEnum.RO,
                        MemoryType = MemoryTypeEnum.EEPROM,
                        NumberOfPresets = 10
                    }
                };
                case DspType.ICEPOWER_MONO:
                // Returns an empty array rather than null, so callers that loop over the slots
                // simply get zero items.
                case DspType.ICEPOWER_STEREO: return
                        new DeviceFamilyMemorySlot[0];
                case DspType.DSP_LITE_PLUS: return
                    new DeviceFamilyMemorySlot[] {
                        new DeviceFamilyMemorySlot() {
                            Description = "ListFile",
                            MemoryAccess = MemoryAccessEnum.R,
                            MemoryType = MemoryTypeEnum.PRESET,
                            NumberOfPresets = 50
                        },
                        new DeviceFamilyMemorySlot() {
                            Description = "STORAGE",
                            MemoryAccess = MemoryAccessEnum.RW,
                            MemoryType = MemoryTypeEnum.EEPROM,
                            NumberOfPresets = 50
                        }
                    };
                // Also covers DIGIMOD, ICEPOWER, DIGIMOD_DSP_D and DIGIMOD_PLUS, since no case
                // above matches them.
                default: return
                        new DeviceFamilyMemorySlot[] {
                        new DeviceFamilyMemorySlot() {
                            Description = "ListFile",
                            MemoryAccess = MemoryAccessEnum.RO,
                            MemoryType = MemoryTypeEnum.PRESET,
                            NumberOfPresets = 4
                        },
                        new DeviceFamilyMemorySlot() {
                            Description = "EEPROM",
                            MemoryAccess = MemoryAccessEnum.RO,
                            MemoryType = MemoryTypeEnum.EEPROM,
                            NumberOfPresets = 4
                        }
                    };
            }
        }

        public override string OfficialProductFamily
        {
            get
            {
                switch (DspType)
                {
                    case DspType.DIGIMOD:
                    case DspType.DIGIMOD_DSP_D:
                        return "DIGIMOD-SERIES";
                    case DspType.ICEPOWER: return "D-Cell-Series";
                    case DspType.DIGIMOD_PLUS: return "DigiMod-L";
                    // Returns an empty string, not null, for every type not matched above,
                    // including both DSP_LITE variants.
                    default: return string.Empty;
                }
            }
        }

        public override bool SupportPresetSlotLocking
        {
            get
            {
                switch (DspType)
                {
                    case DspType.DSP_LITE: return true;
                    default: return false;
                }
            }
        }

        /// <summary>
        /// Unlike SupportPresetSlotLocking, this also returns true for DSP_LITE_PLUS, so the two
        /// answers differ only for that type.
        /// </summary>
        public override bool CanLockSingleSlot()
        {
            switch (DspType)
            {
                case DspType.DSP_LITE: return true;
                case DspType.DSP_LITE_PLUS: return true;
                default: return false;
            }
        }

        public override string PresetFolder
        {
            get
            {
                switch (this.DspType)
                {
                    case DspType.DIGIMOD: return "DigiMod";
                    case DspType.ICEPOWER: return "DCell";
                    case DspType.DIGIMOD_DSP_D: return "DigiModDspD";
                    // Falls through, so DIGIMOD_PLUS shares the DspLite folder with DSP_LITE.
                    case DspType.DIGIMOD_PLUS:
                    case DspType.DSP_LITE: return "DspLite";
                    default: return string.Empty;
                }
            }
        }
    }
}
