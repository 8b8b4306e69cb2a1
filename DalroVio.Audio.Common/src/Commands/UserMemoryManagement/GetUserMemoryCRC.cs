using DalroVio.Entities;

namespace DalroVio.Audio.Common.Commands.UserMemoryManagement
{
    /// <summary>
    /// Command to read the crc of a user memory block
    /// </summary>    
    /// <seealso cref="DalroVio.Entities.Command" />
    public class GetUserMemoryCRC : Command
    {
        private readonly uint m_Offset;
        private readonly ushort m_Size;

        /// <summary>
        /// Constructor of GetUserMemoryCRC
        /// </summary>
        /// <param name="offset">Memory offset to read from</param>
        /// <param name="size">Data size to read</param>
        public GetUserMemoryCRC(uint offset, ushort size)
        {
            // These are the same offset and size rules as GetUserMemory. Neither value is part of
            // CommandId, so reads of different blocks share the base id.
            m_Offset = offset;
            m_Size = size;
        }

        /// <summary>
        /// Return a copy of Memory offset to read from
        /// </summary>
        public uint Offset
        {
            get { return m_Offset; }
        }

        /// <summary>
        /// Return a copy of Data size to read
        /// </summary>
        public ushort Size
        {
            get { return m_Size; }
        }
    }
}
