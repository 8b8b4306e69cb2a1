using System;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Extensions;

namespace DalroVio.Audio.Common.Adau
{
    /// <summary>
    /// Class <see cref="ParametricFilterParameters"/> to aggregate parameters for ParametericFilters
    /// </summary>
    public class ParametricFilterParameters : ParametersCollection
    {
        /// <summary>
        /// Current Version
        /// </summary>
        public const byte CurrentVersion = 1;
        /// <summary>
        /// Binary Size
        /// </summary>
        public static readonly int BinarySize = 20;

        /// <summary>
        /// These defaults stay in place until Decode overwrites them.
        /// </summary>
        float m_Frequency = 1000;
        float m_Gain;
        bool m_IsEnabled;
        float m_Q = 1.41f;
        float m_Slope = 1;
        /// <summary>
        /// Gets or Sets if Enabled
        /// </summary>
        public bool IsEnabled
        {
            get { return m_IsEnabled; }
            set { m_IsEnabled = value; }
        }
        /// <summary>
        /// Gets and Sets the Parameteric Filter type 
        /// </summary>
        public ParametricFilterType Type { get; set; }
        /// <summary>
        /// Gets and Sets the Parameteric Filter frequency
        /// </summary>
        public float Frequency
        {
            get { return m_Frequency; }
            set { m_Frequency = value; }
        }
        /// <summary>
        /// Gets and Sets the Parameteric Filter Q factor
        /// </summary>
        public float Q
        {
            get { return m_Q; }
            set { m_Q = value; }
        }

        /// <summary>
        /// Gets and Sets the Parameteric Filter Slope 
        /// </summary>
        public float Slope
        {
            get { return m_Slope; }
            set { m_Slope = value; }
        }
        /// <summary>
        /// Gets and Sets the Parameteric Filter Gain
        /// </summary>
        public float Gain
        {
            get { return m_Gain; }
            set { m_Gain = value; }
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
                // BinarySize of 20 includes the version byte, so the 19 bytes actually read
                // (1 + 2 + 4 * 4) must remain after it.
                if (version == CurrentVersion && count >= BinarySize - 1)
                {
                    int originalOffset = offset;
                    offset += Utilities.ReadBinary(buffer, offset, out m_IsEnabled);
                    short type;
                    // The type travels as a 16-bit value. Any number is cast to the enum without a
                    // range check.
                    offset += Utilities.ReadBinary(buffer, offset, out type);
                    Type = (ParametricFilterType)type;
                    offset += Utilities.ReadBinary(buffer, offset, out m_Frequency);
                    offset += Utilities.ReadBinary(buffer, offset, out m_Slope);
                    offset += Utilities.ReadBinary(buffer, offset, out m_Q);
                    offset += Utilities.ReadBinary(buffer, offset, out m_Gain);
                    // This counts the 19 payload bytes plus the version byte, which gives 20.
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
            // The field order and widths written here must match Decode exactly.
            stream.Write((short)Type);
            stream.Write(Frequency);
            stream.Write(Slope);
            stream.Write(Q);
            stream.Write(Gain);
        }
    }
}
