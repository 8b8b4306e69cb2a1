/*
 * Operation that carries a CRC for a user memory range given by a start address and a size. The
 * constructor order is addr, size, crc, unlike the field order.
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Operations.UserMemoryManagement
{
    public class UpdateUserMemoryCRC : Operation
    {
        private readonly ushort m_CRC;
        public ushort CRC { get { return m_CRC; } }

        private readonly ushort m_size;
        public ushort Size { get { return m_size; } }

        private readonly uint m_address;
        public uint Address { get { return m_address; } }

        public UpdateUserMemoryCRC(uint addr, ushort size, ushort crc)
        {
            m_CRC = crc;
            m_size = size;
            m_address = addr;
        }
    }
}
