using DalroVio.Entities;

namespace DalroVio.Audio.Common.Commands.KFRONT
{
    /// <summary>
    /// Command to delete a preset from the device
    /// </summary>
    public class DeletePreset : Command
    {
        private readonly byte m_Id;
        private readonly MemoryTypeEnum m_Storage;


        /// <summary>
        /// Initializes a new instance of the <see cref="DeletePreset" /> class.
        /// </summary>
        /// <param name="storageArea">The storage area where to read the preset.</param>
        /// <param name="id">The id of the preset</param>
        public DeletePreset(MemoryTypeEnum storageArea, byte id)
        {
            // Only a byte id is allowed, so the slot range is 0 to 255.
            m_Id = id;
            m_Storage = storageArea;
        }

        /// <summary>
        /// Get the storage area where the preset is stored.
        /// </summary>
        public MemoryTypeEnum Storage
        {
            get { return m_Storage; }
        }

        /// <summary>
        /// Get the id of the preset to delete
        /// </summary>
        public byte Id
        {
            get { return m_Id; }
        }

        /// <inheritdoc />
        public override string CommandId
        {
            // The id combines storage and slot. For example, storage Internal and slot 3 append
            // "Internal3".
            get { return base.CommandId + m_Storage + m_Id; }
        }
    }
}
