/*
 * Immutable operation that pairs an int checksum with a 16-bit size. The constructor order is
 * checksum first, then size.
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Operations
{
    public class UpdateDataChecksum : Operation
    {
        private readonly int m_Checksum;
        private readonly ushort m_Size;

        public int Checksum
        {
            get { return m_Checksum; }
        }

        public ushort Size
        {
            get { return m_Size; }
        }

        public UpdateDataChecksum(int checksum, ushort size)
        {
            m_Checksum = checksum;
            m_Size = size;
        }
    }
}
