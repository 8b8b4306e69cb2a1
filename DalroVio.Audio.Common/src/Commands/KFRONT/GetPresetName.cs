using DalroVio.Entities;

namespace DalroVio.Audio.Common.Commands.KFRONT
{
    /// <summary>
    /// Command to get the properties of a preset
    /// </summary>
    public class GetPresetName : Command
    {
        private readonly byte m_Id;
        private readonly MemoryTypeEnum m_Storage;


        /// <summary>
        /// Initializes a new instance of the <see cref="GetPresetName" /> class.
        /// </summary>
        /// <param name="storage">The storage area where to read the preset.</param>
        /// <param name="id">The preset slot</param>
        public GetPresetName(MemoryTypeEnum storage, byte id)
        {
            m_Id = id;
            m_Storage = storage;
        }

        /// <summary>
        /// Get the preset slot
        /// </summary>
        public byte Id
        {
            get { return m_Id; }
        }

        /// <summary>
        /// Get the Storage memory area
        /// </summary>
        public MemoryTypeEnum Storage
        {
            get { return m_Storage; }
        }

        /// <inheritdoc />
        public override string CommandId
        {
            // The id combines storage and slot, so each preset's name query is distinct.
            get { return base.CommandId + m_Storage + m_Id; }
        }
    }
}
