using System;
using DalroVio.Extensions;

namespace DalroVio.Audio.Common.Adau
{
    /// <summary>
    /// <see cref="GpioChannelParameters"/> class to collect the Parameters for GPIO Channel
    /// </summary>
    public class GpioChannelParameters : ParametersCollection
    {
        /// <summary>
        /// Current Version of the GpioChannel
        /// </summary>
        public const byte CurrentVersion = 1;
        /// <summary>
        /// Binary size of the parameters
        /// </summary>
        public static readonly int BinarySize
            = 2
            + GpioThresholdFrequencyParameters.BinarySize
            + GpioThresholdParameters.BinarySize * 2;

        /// <summary>
        /// ENable MuteLed
        /// </summary>
        public bool MuteLed { get; set; }
        /// <summary>
        /// Input Voltage Parameters
        /// </summary>
        public GpioThresholdFrequencyParameters PtInputVoltage { get; set; }
        /// <summary>
        /// Output Voltage parameters
        /// </summary>
        public GpioThresholdParameters PtOutputVoltage { get; set; }
        /// <summary>
        /// Output Current Parameters
        /// </summary>
        public GpioThresholdParameters PtOutputCurrent { get; set; }

        /// <summary>
        /// Constructor subform Initializes all GPio Parameters
        /// </summary>
        public GpioChannelParameters()
        {
            PtInputVoltage = new GpioThresholdFrequencyParameters();
            PtOutputVoltage = new GpioThresholdParameters();
            PtOutputCurrent = new GpioThresholdParameters();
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
            // The count is set up front so that every path that returns false reports at least 0.
            decodedCount = 0;

            if (count > 0)
            {
                byte version = buffer[offset];
                offset++;
                count--;
                // BinarySize counts this object's version byte, already read here.
                if (version == CurrentVersion && count >= BinarySize - 1)
                {
                    var originalOffset = offset;
                    byte b32;
                    offset += Utilities.ReadBinary(buffer, offset, out b32);
                    // The mute flag is read as one byte, and any value other than zero means true.
                    MuteLed = Convert.ToBoolean(b32);
                    // count is reduced before each child decode so that the child checks only the
                    // bytes that remain.
                    count -= (offset - originalOffset);
                    int tempOffset;
                    if (!PtInputVoltage.Decode(buffer, offset, count, out tempOffset))
                    {
                        decodedCount = offset - originalOffset;
                        return false;
                    }
                    offset += tempOffset;
                    count -= tempOffset;

                    if (!PtOutputVoltage.Decode(buffer, offset, count, out tempOffset))
                    {
                        decodedCount = offset - originalOffset;
                        return false;
                    }
                    offset += tempOffset;
                    count -= tempOffset;

                    if (!PtOutputCurrent.Decode(buffer, offset, count, out tempOffset))
                    {
                        decodedCount = offset - originalOffset;
                        return false;
                    }
                    offset += tempOffset;

                    // Adding 1 counts this object's own version byte. Each child count already
                    // includes its own.
                    decodedCount = offset - originalOffset + 1;
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Encode function
        /// </summary>
        /// <param name="stream"></param>
        public override void Encode(System.IO.Stream stream)
        {
            stream.Write(CurrentVersion);
            stream.Write(MuteLed);

            // The children must be encoded in the same order in which Decode reads them.
            PtInputVoltage.Encode(stream);
            PtOutputVoltage.Encode(stream);
            PtOutputCurrent.Encode(stream);
        }
    }
}
