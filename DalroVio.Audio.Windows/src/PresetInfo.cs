/*
 * A plain, mutable record for one preset: its id, name, memory type, kind and lock flag, with no
 * behaviour of its own.
 */
using DalroVio.Audio.Presets.Interfaces;
using DalroVio.Audio.Common.Flexa.Enums;
using DalroVio.Entities;

namespace DalroVio.Audio.Windows
{
    public class PresetInfo: IPresetInfo
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public MemoryTypeEnum MemoryType { get; set; }
        public PresetKindEnum PresetKind { get; set; }
        public bool IsLocked { get; set; }
    }
}
