/*
 * Describes the LiteMod device family: its identifier, preset folder, high-DSP flag, preset
 * locking support and the memory slots that hold presets.
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Models.Adau.LiteMod
{
    public class LiteModModelFamily : DeviceFamily, ISupportPresetManager
    {
        #region ctor
        public LiteModModelFamily()
            : base("15EB3038-6092-4C1C-B234-CC22E1B6A7E1", null)
        {
            Description = "LiteMod Series";
            // Turns on preset locking handling, including the single-preset case held in the
            // inherited field.
            HandlesPresetLocking = true;
            m_HandlesSinglePresetLocking = true;
        }
        #endregion

        #region GetSlots
        public override DeviceFamilyMemorySlot[] GetSlots()
        {
            // Returns a new array on each call with two read-write slots of 4 presets each, SPI
            // flash first and then EEPROM, for 8 presets in all.
            return new[]
		    {
			    new DeviceFamilyMemorySlot()
			    {
				    Description = "ListFile",
				    MemoryAccess = MemoryAccessEnum.ReadWrite,
                    MemoryType = MemoryTypeEnum.SPIFlash,
				    NumberOfPresets = 4
			    },
			    new DeviceFamilyMemorySlot()
			    {
				    Description = "EEPROM",
				    MemoryAccess = MemoryAccessEnum.ReadWrite,
                    MemoryType = MemoryTypeEnum.EEPROM,
				    NumberOfPresets = 4
			    }
		    };
        }
        #endregion

        public override string OfficialProductFamily
        {
            get { return "LiteMod-Series"; }
        }

        public override string PresetFolder
        {
            get { return "DspLite"; }
        }

        public override bool HasHighDsp
        {
            get { return true; }
        }
    }
}
