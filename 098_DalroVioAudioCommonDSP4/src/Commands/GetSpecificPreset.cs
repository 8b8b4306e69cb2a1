using DalroVio.Audio.Presets;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.DSP4.Commands
{
    /// <summary>
    /// Requests a single preset by id from the given memory type.
    /// </summary>
    public class GetSpecificPreset : BaseCommand, IPresetListCommand
    {
        public uint PresetId { get; set; }

        public MemoryTypeEnum MemoryType { get; set; }

        public GetSpecificPreset(uint presetId, MemoryTypeEnum memoryType)
        {
            PresetId = presetId;
            MemoryType = memoryType;
        }
    }
}
