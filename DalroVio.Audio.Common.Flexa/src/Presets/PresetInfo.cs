using DalroVio.Audio.Common.Flexa.Enums;
using DalroVio.Audio.Presets.Interfaces;
using DalroVio.Entities;

namespace DalroVio.Audio.Presets
{
    /// <summary>
    /// One on-board preset as a device's preset list reports it.
    /// </summary>
    public class PresetInfo : IPresetInfo
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public MemoryTypeEnum MemoryType { get; set; }
        public PresetKindEnum PresetKind { get; set; }
        public bool IsLocked { get; set; }
    }
}
