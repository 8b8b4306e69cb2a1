using DalroVio.Entities;

namespace DalroVio.Audio.Common.Commands.KFRONT
{
    /// <summary>
    /// Command to get the available presets in the device
    /// </summary>
    public class GetAvailablePresets : Command
    {
        private readonly MemoryTypeEnum m_Storage;

        /// <summary>
        /// Get the storage area where the preset is stored.
        /// </summary>
        public MemoryTypeEnum Storage
        {
            get { return m_Storage; }
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="GetAvailablePresets" /> class.
        /// </summary>
        /// <param name="MemoryType">The storage area where to read the preset.</param>
        public GetAvailablePresets(MemoryTypeEnum MemoryType)
        {
            // The storage is appended to CommandId, so availability queries for different memory
            // types stay distinct.
            m_Storage = MemoryType;
        }

        /// <inheritdoc />
        public override string CommandId
        {
            get { return base.CommandId + m_Storage; }
        }
    }
}
