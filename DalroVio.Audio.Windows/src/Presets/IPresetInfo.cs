/*
 * Declares the settable id, name, memory type, kind and lock flag that a preset-info object
 * exposes.
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Windows.Presets
{
    public interface IPresetInfo
    {
        int Id { get; set; }
        string Name { get; set; }
        MemoryTypeEnum MemoryType { get; set; }
        PresetKindEnum PresetKind { get; set; }
        bool IsLocked { get; set; }        
    }
}
