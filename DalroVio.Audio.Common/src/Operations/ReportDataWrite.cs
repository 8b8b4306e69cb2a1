/*
 * Immutable operation that reports a single 16-bit size, set only by the constructor.
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Operations
{
    public class ReportDataWrite : Operation
    {
        private readonly ushort m_Size ;

        public ushort Size
        {
            get { return m_Size; }
        }

        public ReportDataWrite(ushort size)
        {
            m_Size = size;
        }
    }
}
