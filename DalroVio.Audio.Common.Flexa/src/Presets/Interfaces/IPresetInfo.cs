using DalroVio.Audio.Common.Flexa.Enums;
using DalroVio.Entities;

namespace DalroVio.Audio.Presets.Interfaces
{
    /// <summary>
    /// One on-board preset as a device's preset list reports it. Every member is read-write, so
    /// implementers must expose setters as well as getters.
    /// </summary>
    public interface IPresetInfo
    {
        int Id { get; set; }
        string Name { get; set; }
        MemoryTypeEnum MemoryType { get; set; }
        PresetKindEnum PresetKind { get; set; }
        bool IsLocked { get; set; }
    }
}
