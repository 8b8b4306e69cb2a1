/*
 * Operation that pairs a user memory address with a byte array. The array reference is stored
 * without a copy.
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Operations.UserMemoryManagement
{
    public class UpdateUserMemory : Operation
    {
        private readonly byte[] m_Data;
        public byte[] Data { get { return m_Data; } }

        private readonly uint m_address;
        public uint Address { get { return m_address; } }

        public UpdateUserMemory(uint address, byte[] data)
        {
            m_address = address;
            m_Data = data;
        }
    }
}
