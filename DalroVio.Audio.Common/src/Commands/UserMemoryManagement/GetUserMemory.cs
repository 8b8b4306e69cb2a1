using DalroVio.Entities;

namespace DalroVio.Audio.Common.Commands.UserMemoryManagement
{
    /// <summary>
    /// Command to read the user memory 
    /// </summary>
    public class GetUserMemory : Command
    {
        private readonly uint m_Offset;
        private readonly ushort m_Size;

        /// <summary>
        /// Constructor of GetUserMemory
        /// </summary>
        /// <param name="offset">Memory offset to read from</param>
        /// <param name="size">Data size to read</param>
        public GetUserMemory(uint offset, ushort size)
        {
            // The offset and size are both taken as given, with no range check. A size of zero is
            // accepted, and the upper limit is 65535 because the size is a ushort.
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
