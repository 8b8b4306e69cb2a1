using DalroVio.Extensions;

namespace DalroVio.Audio.Common.Adau
{
    /// <summary>
    /// <see cref="DampingControlParameters"/> class contains DampingControlParameters
    /// </summary>
    public class DampingControlParameters : ParametersCollection
    {
        /// <summary>
        /// CurrentVersion of DampingControlParameters
        /// </summary>
        public const byte CurrentVersion = 1;
        /// <summary>
        /// Binary size of DampingControlParameters
        /// </summary>
        public static readonly int BinarySize = 6;

        /// <summary>
        /// The value is kept as a double in memory but goes over the wire as a 32-bit float, so a
        /// round trip loses precision.
        /// </summary>
        double m_DampingFactor;
        bool m_IsEnabled;
        /// <summary>
        /// Gets and sets Is Enabled is DampingControl
        /// </summary>
        public bool IsEnabled
        {
            get { return m_IsEnabled; }
            set { m_IsEnabled = value; }
        }
        /// <summary>
        /// Gets and sets DampingFactor if DampingControl
        /// </summary>
        public double DampingFactor
        {
            get { return m_DampingFactor; }
            set { m_DampingFactor = value; }
        }
        /// <summary>
        /// Constructor for class <see cref="DampingControlParameters"/>
        /// </summary>
        public DampingControlParameters()
        {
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
                if (version == CurrentVersion && count >= BinarySize - 1)
                {
                    int originalOffset = offset;
                    offset += Utilities.ReadBinary(buffer, offset, out m_IsEnabled);
                    float temp;
                    // The factor is read as a float and widened to double.
                    offset += Utilities.ReadBinary(buffer, offset, out temp);
                    m_DampingFactor = temp;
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
            // The double is narrowed to float to match the 4 bytes that Decode reads.
            stream.Write((float)DampingFactor);
        }
    }
}
