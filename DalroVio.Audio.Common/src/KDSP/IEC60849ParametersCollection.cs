/*
 * Converts the alarm, tone and load-monitoring settings to and from a fixed 30-byte block. Decode
 * reads a tone input group, a tone output group, a load impedance group, an auxiliary delay and
 * three averaging speeds, scaling some raw 16-bit values into doubles. Encode writes the same 17
 * fields in the same order with the inverse scaling. GetCRC checksums that encoded form.
 */
using System.IO;
using DalroVio.Extensions;
using DalroVio.Mathematics;

namespace DalroVio.Audio.Common.KDSP
{
    public class IEC60849ParametersCollection : ParametersCollection
    {
        /// <summary>
        /// 30 is the exact sum of the field widths: four flag bytes plus 13 unsigned 16-bit values.
        /// </summary>
        public const int SIZE = 30;

        public bool IsToneInputAlarmEnabled { get; set; }

        public double ToneInputFrequency { get; set; }

        public double ToneInputAmplitudeMinimum { get; set; }

        public double ToneInputAmplitudeMaximum { get; set; }

        public bool IsToneOutputGeneratorEnabled { get; set; }

        public double ToneOutputAmplitude { get; set; }

        public bool IsToneOutputAlarmEnabled { get; set; }

        public double ToneOutputFrequency { get; set; }

        public double ToneOutputAmplitudeMinimum { get; set; }

        public double ToneOutputAmplitudeMaximum { get; set; }

        public bool IsLoadAlarmEnabled { get; set; }

        public double LoadImpedenceMinimum { get; set; }

        public double LoadImpedenceMaximum { get; set; }

        public double AuxDelay { get; set; }

        public double AveragingInputSpeed { get; set; }

        public double AveragingOutputSpeed { get; set; }

        public double AveragingImpedenceSpeed { get; set; }

        /// <summary>
        /// Reads in wire order from offset and, on success, reports 30 bytes consumed through
        /// decodedCount.
        /// </summary>
        public override bool Decode(byte[] buffer, int offset, int count, out int decodedCount)
        {
            decodedCount = 0;
            // With fewer than 30 bytes, nothing is read and false is returned with decodedCount 0.
            if (count >= SIZE)
            {
                int startIndex = offset;

                // Any nonzero flag byte becomes true.
                IsToneInputAlarmEnabled = buffer[offset].ToBoolean();
                offset++;

                offset += Utilities.ReadBinary(buffer, offset, out ushort toneInputFrequency);
                ToneInputFrequency = toneInputFrequency;
                offset += Utilities.ReadBinary(buffer, offset, out ushort toneInputAmplitudeMinimum);
                offset += Utilities.ReadBinary(buffer, offset, out ushort toneInputAmplitudeMaximum);
                // Tone input amplitude limits use hundredths: a raw 125 decodes to 1.25.
                ToneInputAmplitudeMinimum = 0.01 * toneInputAmplitudeMinimum;
                ToneInputAmplitudeMaximum = 0.01 * toneInputAmplitudeMaximum;

                IsToneOutputGeneratorEnabled = buffer[offset].ToBoolean();
                offset++;
                offset += Utilities.ReadBinary(buffer, offset, out ushort toneOutputAmplitude);
                ToneOutputAmplitude = toneOutputAmplitude;
                // The input-named locals are reused for the tone output fields; the values read
                // here go to the output properties.
                offset += Utilities.ReadBinary(buffer, offset, out toneInputFrequency);
                ToneOutputFrequency = toneInputFrequency;
                IsToneOutputAlarmEnabled = buffer[offset].ToBoolean();
                offset++;
                // Tone output amplitude limits are taken unscaled, unlike the input limits.
                offset += Utilities.ReadBinary(buffer, offset, out toneInputAmplitudeMinimum);
                offset += Utilities.ReadBinary(buffer, offset, out toneInputAmplitudeMaximum);
                ToneOutputAmplitudeMinimum = toneInputAmplitudeMinimum;
                ToneOutputAmplitudeMaximum = toneInputAmplitudeMaximum;

                IsLoadAlarmEnabled = buffer[offset].ToBoolean();
                offset++;
                // Load impedance limits use tenths: a raw 80 decodes to 8.0.
                offset += Utilities.ReadBinary(buffer, offset, out toneInputAmplitudeMinimum);
                offset += Utilities.ReadBinary(buffer, offset, out toneInputAmplitudeMaximum);
                LoadImpedenceMinimum = 0.1 * toneInputAmplitudeMinimum;
                LoadImpedenceMaximum = 0.1 * toneInputAmplitudeMaximum;

                offset += Utilities.ReadBinary(buffer, offset, out ushort auxDelay);
                // The auxiliary delay uses units of 0.0001: a raw 125 decodes to 0.0125.
                AuxDelay = auxDelay * 0.0001;

                // The three averaging speeds are read unscaled, in the order input, output,
                // impedance.
                offset += Utilities.ReadBinary(buffer, offset, out ushort aveAveragingSpeed);
                AveragingInputSpeed = aveAveragingSpeed;

                offset += Utilities.ReadBinary(buffer, offset, out aveAveragingSpeed);
                AveragingOutputSpeed = aveAveragingSpeed;

                offset += Utilities.ReadBinary(buffer, offset, out aveAveragingSpeed);
                AveragingImpedenceSpeed = aveAveragingSpeed;

                decodedCount = offset - startIndex;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Writes the 30 bytes in Decode's order, applying the inverse scale factors.
        /// </summary>
        public override void Encode(Stream stream)
        {
            stream.Write(IsToneInputAlarmEnabled.ToByte());
            stream.Write((ushort)ToneInputFrequency);
            // Scaled fields are rounded before the cast, and Math.Round defaults to ties to even:
            // 0.125 becomes 12.5 and is written as 12.
            stream.Write((ushort)System.Math.Round(ToneInputAmplitudeMinimum * 100.0));
            stream.Write((ushort)System.Math.Round(ToneInputAmplitudeMaximum * 100.0));
            stream.Write(IsToneOutputGeneratorEnabled.ToByte());
            stream.Write((ushort)ToneOutputAmplitude);
            stream.Write((ushort)ToneOutputFrequency);
            stream.Write(IsToneOutputAlarmEnabled.ToByte());
            // Unscaled fields are cast directly, which drops any fraction.
            stream.Write((ushort)ToneOutputAmplitudeMinimum);
            stream.Write((ushort)ToneOutputAmplitudeMaximum);
            stream.Write(IsLoadAlarmEnabled.ToByte());
            stream.Write((ushort)System.Math.Round(LoadImpedenceMinimum * 10.0));
            stream.Write((ushort)System.Math.Round(LoadImpedenceMaximum * 10.0));
            // The auxiliary delay scales back by 10000: 0.0125 becomes 125.
            stream.Write((ushort)System.Math.Round(AuxDelay * 10000.0));
            stream.Write((ushort)AveragingInputSpeed);
            stream.Write((ushort)AveragingOutputSpeed);
            stream.Write((ushort)AveragingImpedenceSpeed);
        }

        /// <summary>
        /// The CRC is taken over the encoded 30-byte form, so any change to a field or to the field
        /// order changes the result.
        /// </summary>
        public ushort GetCRC()
        {
            return CRC16.Compute(0x00, Encode());
        }
    }
}
