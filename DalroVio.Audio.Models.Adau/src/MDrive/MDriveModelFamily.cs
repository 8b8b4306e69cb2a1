/*
 * Device family shared by all M-Drive models. It is identified by a fixed GUID string and handles
 * preset locking, including single-preset locking. Presets are read from the DspLite folder, and
 * the family exposes two writable memory slots.
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Models.Adau.MDrive;

public class MDriveModelFamily : DeviceFamily, ISupportPresetManager
{
    public override string OfficialProductFamily
    {
        get
        {
            return "MDrive-Series";
        }
    }

    public override string PresetFolder
    {
        get
        {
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

    public MDriveModelFamily()
        : base("46F758CB-4ECC-4A1C-81A9-9BCCA154F453", null)
    {
        base.Description = "M-Drive Series";
        base.HandlesPresetLocking = true;
        // Assigned through the field directly, unlike the two base properties set just above.
        m_HandlesSinglePresetLocking = true;
    }

    public override DeviceFamilyMemorySlot[] GetSlots()
    {
        // Builds a new array on each call, with a ListFile slot and an EEPROM slot. Each holds
        // four presets, so there are eight preset places in total.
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
}
