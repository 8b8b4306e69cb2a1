/*
 * Reads one 32-byte block of eight 4-byte values into automatic gain control settings, either from
 * a byte array at a given offset or from a BinaryReader at its current position. Both overloads
 * use the same layout: Enable, Attack, Decay and ActiveMode at bytes 0 to 12, Threshold at 20 and
 * Ratio at 28. The floats at 16 and 24 are passed over and not stored.
 */
using System;
using System.IO;

namespace DalroVio.Audio.GreyBoxes
{
    public class AGC
    {
        public bool Enable { get; set; }
        public float Attack { get; set; }
        public float Decay { get; set; }
        public float ActiveMode { get; set; }
        public float Threshold { get; set; }
        public float Ratio { get; set; }

        public int Parse(byte[] buffer, int offset)
        {
            // Here any nonzero float counts as enabled, while the reader overload accepts only
            // exactly 1.
            Enable = BitConverter.ToSingle(buffer, offset) != 0;
            Attack = BitConverter.ToSingle(buffer, offset + 4);
            Decay = BitConverter.ToSingle(buffer, offset + 8);
            ActiveMode = BitConverter.ToSingle(buffer, offset + 12);
            Threshold = BitConverter.ToSingle(buffer, offset + 20);
            Ratio = BitConverter.ToSingle(buffer, offset + 28);
            // Eight 4-byte slots, including the two skipped ones, give the fixed 32 that callers
            // add to their running offset.
            return 32;
        }

        public void Parse(BinaryReader reader)
        {
            // boolean
            Enable = reader.ReadSingle() == 1;
            // float
            Attack = reader.ReadSingle();
            // float
            Decay = reader.ReadSingle();
            // float
            ActiveMode = reader.ReadSingle();
            // float Reseviewd 1
            reader.ReadSingle();
            // float
            Threshold = reader.ReadSingle();
            // Reseviewd 2
            reader.ReadSingle();
            // float
            Ratio = reader.ReadSingle();
        }
    }
}
