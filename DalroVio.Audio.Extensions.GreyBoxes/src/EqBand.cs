/*
 * Defines the seven filter shapes a band can take and a five-float EQ band record (enable,
 * frequency, Q, gain, type) read from a byte array or a BinaryReader; DynamicEq and EqTenBand
 * reuse it for their bands.
 */
using System;
using System.ComponentModel;
using System.IO;
namespace DalroVio.Audio.Extensions.GreyBoxes
{
    /// <summary>
    /// Backed by byte; member order gives the numeric codes 0 to 6 that the parsers cast from the
    /// stored float, so reordering members changes how records decode.
    /// </summary>
    public enum EqBandFilterType : byte
    {
        [Description("Low-pass")]
        LowPass,
        [Description("High-pass")]
        HighPass,
        [Description("Bell")]
        Bell,
        [Description("12dB Low-Shelf")]
        LowShelf12dB,
        [Description("12dB High-Shelf")]
        HighShelf12dB,
        [Description("6dB Low-Shelf")]
        LowShelf6dB,
        [Description("6dB High-Shelf")]
        HighShelf6dB
    }

    public class EqBand
    {
        public Boolean Enable { get; set; }

        public float Freq { get; set; }

        public float Q { get; set; }

        public float Gain { get; set; }

        public EqBandFilterType Type { get; set; }

        public EqBand(Boolean enable = false, float freq = 0, float q = 0, float gain = 0, EqBandFilterType type = EqBandFilterType.LowPass)
        {
            Enable = enable;
            Freq = freq;
            Q = q;
            Gain = gain;
            Type = type;
        }

        public Int32 Parse(Byte[] buffer, Int32 offset)
        {
            Enable = BitConverter.ToSingle(buffer, offset) == 0 ? false : true;
            Freq = BitConverter.ToSingle(buffer, offset + 4);
            Q = BitConverter.ToSingle(buffer, offset + 8);
            Gain = BitConverter.ToSingle(buffer, offset + 12);
            // The float is cast to the byte-backed enum, so 2.0 yields Bell; the cast does not
            // check that the value names a member.
            Type = (EqBandFilterType)BitConverter.ToSingle(buffer, offset + 16);

            return 20;
        }

        public void Parse(BinaryReader reader)
        {
            Enable = reader.ReadSingle() == 1 ? true : false;
            Freq = reader.ReadSingle();
            Q = reader.ReadSingle();
            Gain = reader.ReadSingle();
            Type = (EqBandFilterType)reader.ReadSingle();
        }
    }
}
