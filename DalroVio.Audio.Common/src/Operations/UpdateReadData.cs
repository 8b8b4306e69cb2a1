/*
 * Operation that carries a byte array and a separate 16-bit size. The array reference is kept, not
 * copied, and Size is not checked against Data.Length.
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Operations
{
    public class UpdateReadData : Operation
    {
        private readonly byte[] m_Data;
        private readonly ushort m_Size;

        public byte[] Data
        {
            get { return m_Data; }
        }

        public ushort Size
        {
            get { return m_Size; }
        }

        public UpdateReadData(byte[] data, ushort size)
        {
            m_Data = data;
            m_Size = size;
        }
    }
}
