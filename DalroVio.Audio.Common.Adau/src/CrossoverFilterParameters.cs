using System.Linq;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Extensions;

namespace DalroVio.Audio.Common.Adau
{
    /// <summary>
    /// Class <see cref="CrossoverFilterParameters"/> to collect all parameters for Crossover Filter
    /// </summary>
    public class CrossoverFilterParameters : ParametersCollection
    {
        /// <summary>
        /// The Max Number of Indices
        /// </summary>
        public static readonly int MaxIndices = 4;
        /// <summary>
        /// The Binary size
        /// </summary>
        public static readonly int BinarySize = sizeof(bool)
                                                    + sizeof(short)
                                                    + sizeof(byte) * 2
                                                    + sizeof(float) * 2
                                                    + MaxIndices;
        /// <summary>
        /// The current version of the Crossover Filter
        /// </summary>
        public const byte CurrentVersion = 1;

        bool m_IsEnabled;
        float m_Frequency = 1000;
        float m_Slope = 24;
        /// <summary>
        /// Crossover Filter Alignment
        /// </summary>
        public CrossoverFilterAlignment Alignment { get; set; }
        /// <summary>
        /// Crossover Kind
        /// </summary>
        public CrossoverFilterKind Kind { get; set; }
        /// <summary>
        /// Crossover indexes
        /// </summary>
        public sbyte[] Indexes { get; set; }
        /// <summary>
        /// Enanled
        /// </summary>
        public bool IsEnabled
        {
            get { return m_IsEnabled; }
            set { m_IsEnabled = value; }
        }
        /// <summary>
        /// Frequency
        /// </summary>
        public float Frequency
        {
            get { return m_Frequency; }
            set { m_Frequency = value; }
        }
        /// <summary>
        /// Slopres
        /// </summary>
        public float Slope
        {
            get { return m_Slope; }
            set { m_Slope = value; }
        }
        /// <summary>
        /// THe constructor for Crossover filter
        /// </summary>
        /// <param name="kind"></param>
        public CrossoverFilterParameters(CrossoverFilterKind kind)
        {
            // Each of the four slots starts at -1, so a slot that is never set stays at -1.
            Indexes = Enumerable.Repeat((sbyte)-1, MaxIndices).ToArray();
            Alignment = CrossoverFilterAlignment.Coma;
            Kind = kind;
        }
        /// <summary>
        /// DeCode function
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        /// <param name="count"></param>
        /// <param name="decodedCount"></param>
        /// <returns></returns>
        public override bool Decode(byte[] buffer, int offset, int count, out int decodedCount)
        {
            if (count > 0)
            {
                byte version = buffer[offset];
                offset++;
                count--;
                // BinarySize counts the version byte, so 16 bytes must remain after it.
                if (version == CurrentVersion && count >= BinarySize - 1)
                {
                    int originalOffset = offset;
                    offset += Utilities.ReadBinary(buffer, offset, out m_IsEnabled);
                    ushort alignment;
                    // Alignment is read as ushort here but written as short in Encode. Both are 2
                    // bytes, so the layout agrees.
                    offset += Utilities.ReadBinary(buffer, offset, out alignment);
                    Alignment = (CrossoverFilterAlignment)alignment;
                    byte kind;
                    offset += Utilities.ReadBinary(buffer, offset, out kind);
                    Kind = (CrossoverFilterKind)kind;
                    offset += Utilities.ReadBinary(buffer, offset, out m_Frequency);
                    offset += Utilities.ReadBinary(buffer, offset, out m_Slope);

                    sbyte index = default(sbyte);
                    // The loop runs over the current length of Indexes. If that array is replaced
                    // with one of a different length, the stream no longer matches MaxIndices.
                    for (int i = 0; i < Indexes.Length; ++i)
                    {
                        offset += Utilities.ReadBinary(buffer, offset, out index);
                        Indexes[i] = index;

                    }
                    // The count is 16 payload bytes plus the version byte.
                    decodedCount = offset - originalOffset + 1;
                    return true;
                }
            }
            decodedCount = 0;
            return false;

        }
        /// <summary>
        /// Encode function
        /// </summary>
        /// <param name="stream"></param>
        public override void Encode(System.IO.Stream stream)
        {
            stream.Write(CurrentVersion);
            stream.Write(IsEnabled);
            stream.Write((short)Alignment);
            stream.Write((byte)Kind);
            stream.Write(Frequency);
            stream.Write(Slope);

            foreach (var item in Indexes)
            {
                // The cast to byte keeps the bit pattern, so -1 goes out as 0xFF and is read back
                // as -1.
                stream.Write((byte)item);
            }
        }
    }
}
