/*
 * Converts one crossover filter's settings to and from a fixed 7-byte block: an enabled byte
 * followed by three 16-bit values for alignment, slope and frequency. ChannelParametersCollection
 * reads and writes two of these in a row, so the width must stay fixed.
 */
using System.IO;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Extensions;

namespace DalroVio.Audio.Common.KDSP
{
    public class CrossoverFilterParametersCollection : ParametersCollection
    {
        public bool IsEnabled { get; set; }

        public CrossoverFilterAlignment Alignment { get; set; }

        public double Slope { get; set; }

        public double Frequency { get; set; }

        /// <summary>
        /// Reads the enabled flag as any nonzero byte, then the alignment, slope and frequency
        /// shorts, and returns 7 through decodedCount.
        /// </summary>
        public override bool Decode(byte[] buffer, int offset, int count, out int decodedCount)
        {
            // With fewer than 7 bytes, nothing is read and false is returned with decodedCount 0.
            if (count >= 1 + 2 + 2 + 2)
            {
                int startIndex = offset;

                IsEnabled = buffer[offset] != 0x00;
                offset++;

                offset += Utilities.ReadBinary(buffer, offset, out short alignment);
                Alignment = (CrossoverFilterAlignment)alignment;

                offset += Utilities.ReadBinary(buffer, offset, out short slope);
                Slope = slope;

                offset += Utilities.ReadBinary(buffer, offset, out short frequency);
                Frequency = frequency;

                decodedCount = offset - startIndex;
                return true;
            }

            decodedCount = 0;
            return false;
        }

        public override void Encode(Stream stream)
        {
            stream.WriteByte(IsEnabled.ToByte());
            stream.Write((short)Alignment);
            // Slope and frequency are cast to short without rounding, so fractions are dropped:
            // 80.7 Hz is written as 80.
            stream.Write((short)Slope);
            stream.Write((short)Frequency);
        }
    }
}
