/*
 * Describes the DSP-4 device family, which supports preset slot locking, including single slots,
 * and offers two read-only memory slots of ten presets each.
 */
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Entities;

namespace DalroVio.Audio.Models.DSP4
{
    public class DSP4ModelFamily : DeviceFamily, ISupportPresetSlotLocking
    {

        public override bool SupportPresetSlotLocking => true;

        public override int OrderPosition => 300;

        /// <summary>
        /// The family id defaults to a fixed GUID string handed to the base. Whole-family and
        /// single-slot preset locking are both switched on here.
        /// </summary>
        public DSP4ModelFamily(string guid = "{5EDA19CB-A5AB-44D4-B596-FF5106FA4327}") : base(guid)
        {
            this.Description = "DSP-4";
            this.HandlesPresetLocking = true;
            m_HandlesSinglePresetLocking = true;
        }

        public override DeviceFamilyMemorySlot[] GetSlots()
        {
            // The ListFile and EEPROM slots give 20 presets in total, all read-only.
            return new DeviceFamilyMemorySlot[2]
            {
                new DeviceFamilyMemorySlot
                {
                    Description = "ListFile",
                    MemoryAccess = MemoryAccessEnum.READ_ONLY,
                    MemoryType = MemoryTypeEnum.ListFile,
                    NumberOfPresets = 10
                },
                new DeviceFamilyMemorySlot
                {
                    Description = "EEPROM",
                    MemoryAccess = MemoryAccessEnum.READ_ONLY,
                    MemoryType = MemoryTypeEnum.EEPROM,
                    NumberOfPresets = 10
                }
            };
        }

        public override bool CanLockSingleSlot()
        {
            // Returns the flag set to true in the constructor.
            return m_HandlesSinglePresetLocking;
        }
    }
}
