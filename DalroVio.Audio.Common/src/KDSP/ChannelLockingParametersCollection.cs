/*
 * Holds the per-channel lock state as 2-bit LockingType values and converts it to and from a fixed
 * 6-byte block that ChannelParametersCollection embeds in its version 27 layout. Decode unpacks 16
 * parametric-filter entries from the first four bytes, then two crossover entries and six single
 * settings from the last two. Encode hands the same fields, in the same order, to
 * LockingHelper.GetLockingBytes. The array lengths set in the constructor must stay in step with
 * the fixed loop bounds in Decode.
 */
using System.IO;

using DalroVio.Entities.Components;

namespace DalroVio.Audio.Common.KDSP
{
    public class ChannelLockingParametersCollection : ParametersCollection
    {
        /// <summary>
        /// One lock value per parametric filter slot; Decode always writes 16 entries into it, so
        /// its length must not drop below 16.
        /// </summary>
        private readonly LockingType[] m_CrossoverFilters;

        private readonly LockingType[] m_ParametricFilters;

        private LockingType m_DampingControl;

        private LockingType m_Delay;

        private LockingType m_Gain;

        private LockingType m_IsPhaseReversed;

        private LockingType m_PeakLimiter;

        private LockingType m_PowerLimiter;

        /// <summary>
        /// Returns the backing array itself, so a caller writing an element changes what Encode
        /// emits next.
        /// </summary>
        public LockingType[] CrossoverFilters => m_CrossoverFilters;

        public LockingType[] ParametricFilters => m_ParametricFilters;

        /// <inheritdoc cref="ChannelParametersCollection.IsPhaseReversed" />
        public LockingType IsPhaseReversed { get => m_IsPhaseReversed; set => m_IsPhaseReversed = value; }

        /// <inheritdoc cref="ChannelParametersCollection.Delay" />
        public LockingType Delay { get => m_Delay; set => m_Delay = value; }

        /// <inheritdoc cref="ChannelParametersCollection.Gain" />
        public LockingType Gain { get => m_Gain; set => m_Gain = value; }

        /// <inheritdoc cref="ChannelParametersCollection.PeakLimiter" />
        public LockingType PeakLimiter { get => m_PeakLimiter; set => m_PeakLimiter = value; }

        /// <inheritdoc cref="ChannelParametersCollection.PowerLimiter" />
        public LockingType PowerLimiter { get => m_PowerLimiter; set => m_PowerLimiter = value; }

        /// <inheritdoc cref="ChannelParametersCollection.DampingControl" />
        public LockingType DampingControl { get => m_DampingControl; set => m_DampingControl = value; }

        /// <summary>
        /// Sizes 16 and 2 match the four packed bytes of parametric entries and the two crossover
        /// slots in byte 4; until Decode runs, every entry holds the default LockingType value.
        /// </summary>
        public ChannelLockingParametersCollection()
        {
            m_ParametricFilters = new LockingType[16];
            m_CrossoverFilters = new LockingType[2];
        }

        public override bool Decode(byte[] buffer, int offset, int count, out int decodedCount)
        {
            decodedCount = 0;

#pragma warning disable IDE0054
            // All six bytes are required up front; with fewer, nothing is read, decodedCount stays
            // 0 and false is returned.
            if (count >= 6)
            {
                int startIndex = offset;
                int index = offset;
                // end is one past the fourth byte, so the loop covers offset..offset+3 and, at
                // four 2-bit fields per byte, writes exactly 16 entries.
                int end = 3 + offset + 1;
                int buffer_shift = 0;
                int i = 0;
                while (index < end)
                {
                    // Fields come from the low bits upward: a byte 0xE4 (binary 11 10 01 00) gives
                    // entries 0, 1, 2 and 3 in that order.
                    m_ParametricFilters[i] = (LockingType)((byte)((buffer[index] >> buffer_shift) & 3));
                    ++i;
                    buffer_shift += 2;
                    // Once the shift reaches 8, all four pairs in this byte are used, so reading
                    // moves to the next byte at shift 0.
                    if (buffer_shift >= sizeof(byte) * 8)
                    {
                        buffer_shift = 0;
                        ++index;
                    }
                }

                // Byte 4 carries crossover 0, crossover 1, phase reversal and delay in bits 0-1,
                // 2-3, 4-5 and 6-7; byte 5 uses the same slots for gain, peak limiter, power
                // limiter and damping.
                m_CrossoverFilters[0] = (LockingType)((byte)((buffer[4 + offset]) & 3));
                m_CrossoverFilters[1] = (LockingType)((byte)((buffer[4 + offset] >> 2) & 3));
                m_IsPhaseReversed = (LockingType)((byte)((buffer[4 + offset] >> 4) & 3));
                m_Delay = (LockingType)((byte)((buffer[4 + offset] >> 6) & 3));
                m_Gain = (LockingType)((byte)((buffer[5 + offset]) & 3));
                m_PeakLimiter = (LockingType)((byte)((buffer[5 + offset] >> 2) & 3));
                m_PowerLimiter = (LockingType)((byte)((buffer[5 + offset] >> 4) & 3));
                m_DampingControl = (LockingType)((byte)((buffer[5 + offset] >> 6) & 3));

                // The block always has a fixed width, so a successful decode reports 6 bytes
                // consumed.
                offset = startIndex + 6;

                decodedCount = offset - startIndex;
                return true;
            }
#pragma warning restore IDE0054
            return false;
        }

        public override void Encode(Stream stream)
        {
            // Arguments follow the order in which Decode reads the fields, so the encoded block
            // can be decoded back to the same values.
            var buffer = LockingHelper.GetLockingBytes(ParametricFilters, CrossoverFilters[0], CrossoverFilters[1], IsPhaseReversed, Delay, Gain, PeakLimiter,
                PowerLimiter, DampingControl);

            stream.Write(buffer, 0, buffer.Length);
        }
    }
}
