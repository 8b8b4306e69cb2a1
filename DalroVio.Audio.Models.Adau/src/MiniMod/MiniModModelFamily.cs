/*
 * Device family for MiniMod models, built like the M-Drive family. It has a fixed GUID string,
 * handles preset locking including single-preset locking, uses the DspLite preset folder and
 * reports high DSP support.
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Models.Adau.MiniMod;

public class MiniModModelFamily : DeviceFamily, ISupportPresetManager
{
    public MiniModModelFamily()
        : base("7370B232-FF66-49FA-8EA0-1F2331BCDE74", null)
    {
        base.Description = "MiniMod Series";
        base.HandlesPresetLocking = true;
        m_HandlesSinglePresetLocking = true;
    }

    public override DeviceFamilyMemorySlot[] GetSlots()
    {
        // Returns a new array on each call, with a writable ListFile slot and a writable EEPROM
        // slot of four presets each.
        return new DeviceFamilyMemorySlot[2]
        {
            new DeviceFamilyMemorySlot
            {
                Description = "ListFile",
                MemoryAccess = MemoryAccessEnum.Write,
                MemoryType = MemoryTypeEnum.ListFile,
                NumberOfPresets = 4
            },
            new DeviceFamilyMemorySlot
            {
                Description = "EEPROM",
                MemoryAccess = MemoryAccessEnum.Write,
                MemoryType = MemoryTypeEnum.Eeprom,
                NumberOfPresets = 4
            }
        };
    }

    public override string OfficialProductFamily
    {
        get
        {
            return "MiniMod-Series";
        }
    }

    public override string PresetFolder
    {
        get
        {
            // This is the same folder that BaseMiniMod4DspL passes to LoadDefaultPresets.
            return "DspLite";
        }
    }

    public override bool HasHighDsp
    {
        get
        {
            return true;
        }
    }
}
