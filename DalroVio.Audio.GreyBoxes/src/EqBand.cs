/*
 * Reads one 20-byte EQ band of five floats: an enable flag, a frequency, Q, a gain and a filter
 * type encoded as a float. Bands are read alone and in arrays, so each call must consume exactly
 * 20 bytes for the records after it to line up.
 */
using System;
using System.IO;
using DalroVio.Extensions;

namespace DalroVio.Audio.GreyBoxes
{
    public class EqBand
    {
        public bool Enable { get; set; }
        public float Freq { get; set; }
        public float Q { get; set; }
        public float Gain { get; set; }
        public EqBandFilterType Type { get; set; }

        public EqBand(bool enable = false, float freq = 0, float q = 0, float gain = 0, EqBandFilterType type = EqBandFilterType.LowPass)
        {
            Enable = enable;
            Freq = freq;
            Q = q;
            Gain = gain;
            Type = type;
        }

        public int Parse(byte[] buffer, int offset)
        {
            // Any nonzero float enables the band here, but the reader overload needs exactly 1.
            Enable = BitConverter.ToSingle(buffer, offset) != 0;
            Freq = BitConverter.ToSingle(buffer, offset + 4);
            Q = BitConverter.ToSingle(buffer, offset + 8);
            Gain = BitConverter.ToSingle(buffer, offset + 12);
            // The float is truncated to int and narrowed to byte before it becomes the enum, so
            // 3.7f gives type value 3. Nothing checks that the result is a defined enum member.
            Type = (EqBandFilterType)(byte)(int)BitConverter.ToSingle(buffer, offset + 16);
            return 20;
        }

        public void Parse(BinaryReader reader)
        {
            // boolean
            Enable = reader.ReadSingle() == 1;
            // float
            Freq = reader.ReadSingle();
            // float
            Q = reader.ReadSingle();
            // float
            Gain = reader.ReadSingle();
            // float
            Type = (EqBandFilterType)(byte)(int)reader.ReadSingle();
        }

    }
}
