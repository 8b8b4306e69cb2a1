/*
 * Carries raw bytes and an offset as an operation, with a ToString that adds both to the base
 * text. The array reference is stored, not copied.
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Operations.DebugSection
{
    public class UpdateDebugSection : Operation
    {
        private readonly byte[] m_Data;
        private readonly int m_Offset;

        public int Offset
        {
            get
            {
                return m_Offset;
            }
        }

        public byte[] Data
        {
            get
            {
                return m_Data;
            }
        }

        public UpdateDebugSection(int offset, byte[] data)
            : base()
        {
            m_Offset = offset;
            m_Data = data;
        }

        /// <summary>
        /// This prints the byte count rather than the bytes, so offset 16 with 4 bytes appends "
        /// {16, 4}".
        /// </summary>
        public override string ToString()
        {
            return base.ToString() + " {" + m_Offset + ", " + m_Data.Length + "}";
        }
    }
}
