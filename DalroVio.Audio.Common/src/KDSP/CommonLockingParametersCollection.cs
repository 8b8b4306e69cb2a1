/*
 * Holds the lock state of four global settings as 2-bit LockingType values and converts them to
 * and from a single byte. CommonParametersCollection reads and writes this byte after its flag
 * byte when its version is 5 or above. Decode and Encode keep the same field order, lowest bits
 * first.
 */
using System.IO;

using DalroVio.Entities.Components;

namespace DalroVio.Audio.Common.KDSP
{
    public class CommonLockingParametersCollection : ParametersCollection
    {
        /// <summary>
        /// Lock state for the AES3 gain; Decode fills it from bits 2-3.
        /// </summary>
        private LockingType m_AES3Gain;

        private LockingType m_AES3IfNoLinkBehaviour;

        private LockingType m_ChannelSourceLocking;

        private LockingType m_IsInputProcessingEnabled;

        /// <inheritdoc cref="CommonParametersCollection.Source" />
        public LockingType ChannelSource { get => m_ChannelSourceLocking; set => m_ChannelSourceLocking = value; }

        /// <inheritdoc cref="CommonParametersCollection.AES3Gain" />
        public LockingType AES3Gain { get => m_AES3Gain; set => m_AES3Gain = value; }

        /// <inheritdoc cref="CommonParametersCollection.AES3NoLinkBehaviour" />
        public LockingType AES3IfNoLinkBehaviour { get => m_AES3IfNoLinkBehaviour; set => m_AES3IfNoLinkBehaviour = value; }

        /// <inheritdoc cref="CommonParametersCollection.IsInputProcessingEnabled" />
        public LockingType IsInputProcessingEnabled { get => m_IsInputProcessingEnabled; set => m_IsInputProcessingEnabled = value; }

        /// <summary>
        /// Unpacks one byte into four 2-bit fields: channel source from bits 0-1, AES3 gain from
        /// bits 2-3, no-link behaviour from bits 4-5 and input processing from bits 6-7.
        /// </summary>
        public override bool Decode(byte[] buffer, int offset, int count, out int decodedCount)
        {
            decodedCount = 0;

#pragma warning disable IDE0054 // Use compound assignment
            // With no bytes available, nothing is read, decodedCount stays 0 and false is
            // returned.
            if (count >= 1)
            {
                // For a byte 0x1B (binary 00 01 10 11), this yields channel source 3, AES3 gain 2,
                // no-link behaviour 1 and input processing 0.
                m_ChannelSourceLocking = (LockingType)((byte)((buffer[offset]) & 3));
                m_AES3Gain = (LockingType)((byte)((buffer[offset] >> 2) & 3));
                m_AES3IfNoLinkBehaviour = (LockingType)((byte)((buffer[offset] >> 4) & 3));
                m_IsInputProcessingEnabled = (LockingType)((byte)((buffer[offset] >> 6) & 3));

                // The block is always one byte wide.
                decodedCount = 1;
                return true;
            }
#pragma warning restore IDE0054 // Use compound assignment
            return false;
        }

        public override void Encode(Stream stream)
        {
            // Arguments are passed in bit-slot order, matching what Decode reads.
            var buffer = LockingHelper.GetLockingBytes(ChannelSource, AES3Gain, AES3IfNoLinkBehaviour, IsInputProcessingEnabled);

            stream.Write(buffer, 0, buffer.Length);
        }
    }
}
