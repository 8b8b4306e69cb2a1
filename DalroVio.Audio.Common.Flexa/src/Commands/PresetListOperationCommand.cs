using DalroVio.Audio.Common.Flexa.Enums;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Flexa.Commands
{
    /// <summary>
    /// A preset management command that works on the list of presets of a memory and kind.
    /// </summary>
    public abstract class PresetListOperationCommand : BasePresetManagementCommand
    {
        protected PresetListOperationCommand(MemoryTypeEnum memory, PresetKindEnum kind)
            : base(memory, kind)
        {
        }
    }
}
