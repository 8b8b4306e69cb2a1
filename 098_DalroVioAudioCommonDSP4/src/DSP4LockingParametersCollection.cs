using DalroVio.Entities.BaseClasses;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Common.DSP4
{
    public class DSP4LockingParametersCollection : ParametersCollection
    {
        public const int PASSWORD_LENGTH = 8;
        public LockingType InputRouting { get; set; }
        private ushort m_GeneralLockCode;

        /// <summary>
        /// Needs at least 9 bytes available, otherwise it returns false with decodedCount 0.
        /// </summary>
        public override bool Decode(byte[] buffer, int offset, int count, out int decodedCount)
        {
            decodedCount = 0;
            if (count >= 9)
            {
                int startOffset = offset;
                // The flag byte is read from buffer[0] whatever the offset is, while the lock code
                // is read at offset + 1.
                byte b = buffer[0];
                InputRouting = (LockingType)Utilities.GetBitFlag(b, 0, 1);
                offset += 1;
                offset += Utilities.ReadBinary(buffer, offset, ref m_GeneralLockCode);

                // Counts only the flag byte and the bytes ReadBinary reports for the lock code,
                // not the full 9 bytes checked above.
                decodedCount = offset - startOffset;
                return true;
            }
            return false;
        }
    }
}
