using DalroVio.Extensions;

namespace DalroVio.Audio.Common.Adau
{
    /// <summary>
    /// <see cref="GpioThresholdParameters"/> class used to store the GpioThresholdParameters
    /// </summary>
    public class GpioThresholdParameters : ParametersCollection
    {
        /// <summary>
        /// Current Gpio threshold Parameter version
        /// </summary>
        public const byte CurrentVersion = 1;
        /// <summary>
        /// Binary Size
        /// </summary>
        public static readonly int BinarySize = 10;
        /// <summary>
        /// Gets and Sets the PtIsEnabled in a threshold parameter
        /// </summary>
        public bool IsEnabled
        {
            get;
            set;
        }
        /// <summary>
        /// Gets and Sets Ths Low value in the threshold parameter
        /// </summary>
        public float Low
        {
            get;
            set;
        }
        /// <summary>
        /// Gets and Sets the high value in The threshold parameters
        /// </summary>
        public float High
        {
            get;
            set;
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
                    bool isEnabled;
                    offset += Utilities.ReadBinary(buffer, offset, out isEnabled);
                    IsEnabled = isEnabled;
                    float low;
                    offset += Utilities.ReadBinary(buffer, offset, out low);
                    Low = low;
                    // The local named low is reused to read the High value.
                    offset += Utilities.ReadBinary(buffer, offset, out low);
                    High = low;
                    // The count is 9 payload bytes plus the version byte, which gives 10.
                    decodedCount = offset - originalOffset + 1;
                    return true;
                }
            }
            decodedCount = 0;
            return false;

        }
        /// <summary>
        /// Encode Function
        /// </summary>
        /// <param name="stream"></param>
        public override void Encode(System.IO.Stream stream)
        {
            stream.Write(CurrentVersion);
            stream.Write(IsEnabled);
            stream.Write(Low);
            stream.Write(High);
        }
    }

    /// <summary>
    /// <see cref="GpioThresholdFrequencyParameters"/> class as a sub form for Gpio threshold Parameters
    /// </summary>
    public class GpioThresholdFrequencyParameters : GpioThresholdParameters
    {
        /// <summary>
        /// Size of the Class
        /// </summary>
        public static readonly new int BinarySize = GpioThresholdParameters.BinarySize + sizeof(float);

        /// <summary>
        /// Frequency to check the threshold
        /// </summary>
        public float Frequency
        {
            get;
            set;
        }
        /// <summary>
        /// Decode function
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        /// <param name="count"></param>
        /// <param name="decodedCount"></param>
        /// <returns></returns>
        public override bool Decode(byte[] buffer, int offset, int count, out int decodedCount)
        {
            if (base.Decode(buffer, offset, count, out decodedCount))
            {
                // decodedCount from base already includes the version byte, so offset now points
                // just past the base block.
                offset += decodedCount;

                float temp;
                // This read happens after the base size check, which did not include these 4
                // bytes. A short buffer can therefore fail here.
                Utilities.ReadBinary(buffer, offset, out temp);
                Frequency = temp;
                // The total is 10 + 4 = 14 bytes.
                decodedCount += (sizeof(float));
                return true;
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
            // The frequency follows the base fields, so the base must be encoded first.
            base.Encode(stream);
            stream.Write(Frequency);
        }
    }
}
