using DalroVio.Entities;

namespace DalroVio.Audio.Common.Commands.KFRONT
{
    /// <summary>
    /// Command to load a preset in the device
    /// </summary>
    public class LoadPreset : Command
    {
        private readonly byte m_Id;
        private readonly MemoryTypeEnum m_Storage;


        /// <summary>
        /// Initializes a new instance of the <see cref="LoadPreset" /> class.
        /// </summary>
        /// <param name="storageArea">The storage area where to read the preset.</param>
        /// <param name="id">The preset slot</param>
        public LoadPreset(MemoryTypeEnum storageArea, byte id)
        {
            // A load marks the device busy and pauses the communication link. The id combines
            // storage and slot in the same way as DeletePreset.
            m_SetBusyState = true;
            m_NeedsCommunicationLinkPaused = true;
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
        /// Get the id of the preset to load
        /// </summary>
        public byte Id
        {
            get { return m_Id; }
        }

        /// <inheritdoc />
        public override string CommandId
        {
            get { return base.CommandId + m_Storage + m_Id; }
        }
    }
}
