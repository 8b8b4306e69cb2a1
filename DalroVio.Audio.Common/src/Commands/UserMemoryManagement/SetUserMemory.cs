using DalroVio.Entities;

namespace DalroVio.Audio.Common.Commands.UserMemoryManagement
{
    /// <summary>
    /// Class that represent the user data to set to a device
    /// </summary>
    /// <seealso cref="DalroVio.Entities.Command" />
    public class SetUserMemory : Command
    {
        private readonly byte[] m_Data;
        private readonly uint m_Offset;

        /// <summary>
        /// Constructor of SetUserMemory
        /// </summary>
        /// <param name="offset">Memory offset to write to</param>
        /// <param name="data">Data to write</param>
        public SetUserMemory(uint offset, byte[] data)
        {
            // The data array is kept by reference, so later changes by the caller show through
            // Data. Null and empty arrays are accepted.
            m_Offset = offset;
            m_Data = data;
        }

        /// <summary>
        /// Give a copy of Memory offset to write to
        /// </summary>
        public uint Offset
        {
            get { return m_Offset; }
        }

        /// <summary>
        /// Give the Data to Write
        /// </summary>
        public byte[] Data
        {
            get { return m_Data; }
        }
    }

}
