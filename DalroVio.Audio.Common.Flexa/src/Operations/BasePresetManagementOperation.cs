/*
 * Adds the preset kind and the memory type to the operations that manage presets.
 */
using DalroVio.Audio.Common.Flexa.Enums;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Flexa.Operations
{
    public abstract class BasePresetManagementOperation : BaseOperation
    {
        public PresetKindEnum PresetKind { get; set; }

        public MemoryTypeEnum MemoryType { get; set; }
    }
}
