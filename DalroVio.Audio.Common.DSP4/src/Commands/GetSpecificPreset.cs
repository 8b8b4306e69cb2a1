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

        /// <summary>
        /// The device numbers its preset slots from this offset: slot = preset id + 2.
        /// </summary>
        public const int PresetCountOffset = 2;

        public GetSpecificPreset(uint presetId, MemoryTypeEnum memoryType)
        {
            PresetId = presetId;
            MemoryType = memoryType;
        }

        /// <summary>
        /// A user preset by id.
        /// </summary>
        public GetSpecificPreset(int presetId)
            : this((uint)presetId, MemoryTypeEnum.User)
        {
        }
    }
}
