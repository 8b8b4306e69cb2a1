using DalroVio.Entities;

namespace DalroVio.Audio.Models.Adau.Ipal;

/// <summary>
/// Generic IpalMod Model Family
/// </summary>
[PresetManager]
public class IpalModelFamily : DeviceFamily, ISupportPresetManager
{
    /// <summary>
    /// Official Out given deviceFamily
    /// </summary>
    public override string OfficialProductFamily { get { return "IpalMod-Series"; } }

    /// <summary>
    /// PresetFolder
    /// </summary>
    public override string PresetFolder { get { return "DspLite"; } }


    /// <summary>
    /// Defines whether the model has High Dsp and should enable the Dsp Resources
    /// </summary>
    public override bool HasHighDsp { get { return true; } }

    /// <summary>
    /// Ctor
    /// </summary>
    public IpalModelFamily() : base("46F758CB-4ECC-4A1C-81A9-9BCCA154F453")
    {
        // Preset files for this family are looked up under the folder named by PresetFolder, so it
        // has to match the folder passed to PresetHelper.LoadDefaultPresets by the DSP-L models.
        Description = "IpalMod Series";
        // Preset locking is turned on both for the family and for single presets, so the preset
        // manager can lock individual slots as well as whole sets.
        HandlesPresetLocking = true;
        
        m_HandlesSinglePresetLocking = true;
    }

    /// <summary>
    /// Returns Slots description
    /// </summary>
    /// <returns></returns>
    public override DeviceFamilyMemorySlot[] GetSlots()
    {
        // A new array is built on every call, so callers may change the slots they get back
        // without touching other callers. Each memory type holds four presets, eight in all.
        return new DeviceFamilyMemorySlot[]
        {
            new DeviceFamilyMemorySlot
            {
                Description = "ListFile",
                MemoryAccess = MemoryAccessEnum.ReadAndWrite,
                MemoryType = MemoryTypeEnum.ListFile,
                NumberOfPresets = 4,
            },
            new DeviceFamilyMemorySlot
            {
                Description = "EEPROM",
                MemoryAccess = MemoryAccessEnum.ReadAndWrite,
                MemoryType = MemoryTypeEnum.Eeprom,
                NumberOfPresets = 4,
            }
        };
    }
}
