/*
 * Reads one 32-byte automatic gain control record, eight 4-byte floats, from a byte array at an
 * offset or from a BinaryReader's current position; two of the eight slots are read past and not
 * kept.
 */
using System;
using System.IO;
namespace DalroVio.Audio.Extensions.GreyBoxes
{
    public class AGC
    {
        public Boolean Enable { get; set; }

        public float Attack { get; set; }

        public float Decay { get; set; }

        public float ActiveMode { get; set; }

        public float Threshold { get; set; }

        public float Ratio { get; set; }

        public Int32 Parse(Byte[] buffer, Int32 offset)
        {
            // Any nonzero float enables here, while the reader overload accepts only exactly 1.0.
            Enable = BitConverter.ToSingle(buffer, offset) == 0 ? false : true;
            Attack = BitConverter.ToSingle(buffer, offset + 4);
            Decay = BitConverter.ToSingle(buffer, offset + 8);
            ActiveMode = BitConverter.ToSingle(buffer, offset + 12);
            // Offsets 16 and 24 are not read, matching the two discarded ReadSingle calls in the
            // reader overload.
            Threshold = BitConverter.ToSingle(buffer, offset + 20);
            Ratio = BitConverter.ToSingle(buffer, offset + 28);

            return 32;
        }

        public void Parse(BinaryReader reader)
        {
            Enable = reader.ReadSingle() == 1 ? true : false;  
            Attack = reader.ReadSingle();
            Decay = reader.ReadSingle();
            ActiveMode = reader.ReadSingle();
            reader.ReadSingle();
            Threshold = reader.ReadSingle();
            reader.ReadSingle();
            Ratio = reader.ReadSingle();
        }
    }
}
