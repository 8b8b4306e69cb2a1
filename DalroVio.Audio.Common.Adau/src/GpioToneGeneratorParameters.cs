using DalroVio.Extensions;
using System;

namespace DalroVio.Audio.Common.Adau
{
    /// <summary>
    /// <see cref="GpioToneGeneratorParameters"/> class to collect all GPio toneGenerators parameters
    /// </summary>
    public class GpioToneGeneratorParameters : ParametersCollection
    {
        /// <summary>
        /// Current Version of the class
        /// </summary>
        public const byte CurrentVersion = 1;
        /// <summary>
        /// Binary Size of the class
        /// </summary>
        public static readonly int BinarySize = 10;
        /// <summary>
        /// Enables/Disables the gpio tone generator
        /// </summary>
        public bool IsEnabled { get; set; }
        /// <summary>
        /// Gets and Sets the tone frequency
        /// </summary>
        public float Frequency { get; set; }
        /// <summary>
        /// Get And sets the amplitude frequency
        /// </summary>
        public float Amplitude { get; set; }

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
                    float frq;
                    offset += Utilities.ReadBinary(buffer, offset, out frq);
                    Frequency = frq;
                    // The local named frq is reused to read the amplitude.
                    offset += Utilities.ReadBinary(buffer, offset, out frq);
                    Amplitude = frq;
                    // The count is 9 payload bytes plus the version byte.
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
            stream.Write(Frequency);
            stream.Write(Amplitude);
        }
    }
}
