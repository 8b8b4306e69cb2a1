using DalroVio.Entities;

namespace DalroVio.Audio.Common.Commands
{
    /// <summary>
    /// Get the Device Presets
    /// </summary>
    public class GetPresetsList : BaseGetCommand
    {
        /// <summary>
        ///  Constructor of GetPresetsList
        /// </summary>
        /// <param name="memoryType"></param>
        /// <param name="path">Presets Path</param>
        public GetPresetsList(MemoryTypeEnum memoryType, string path) : base(path)
        {
            // The memory type is not part of CommandId. Lists for different memory types on the
            // same path share an id.
            MemoryType = memoryType;
        }

        /// <summary>
        /// Get the Memory Type of the Preset List
        /// </summary>
        public MemoryTypeEnum MemoryType { get; private set; }
    }
}
