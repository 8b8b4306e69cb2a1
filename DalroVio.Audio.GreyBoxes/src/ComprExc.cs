/*
 * Reads a 60-byte block of fifteen 4-byte fields with compressor and limiter settings: two
 * unsigned link values and thirteen floats, two of which become booleans. The byte-array overload
 * works out each field's offset explicitly and returns the fixed size. The reader overload reads
 * the same fields in the same order.
 */
using System;
using System.IO;

namespace DalroVio.Audio.GreyBoxes
{
    public class ComprExc
    {
        public uint Link { get; set; }
        public bool Enable { get; set; }
        public float GainMakeup { get; set; }
        public float AttackTime { get; set; }
        public float ReleaseTime { get; set; }
        public float Threshold { get; set; }
        public float Ratio { get; set; }
        public float Knee { get; set; }
        public bool KneeEnable { get; set; }
        public uint Link2 { get; set; }
        public float RefThreshold { get; set; }
        public float ClipMargin { get; set; }
        public float RefAmpGain { get; set; }
        public float DefAmpGain { get; set; }
        public float DefAmpMax { get; set; }

        /// <summary>
        /// Offsets run from 0 to 56 in 4-byte steps. The 4 + n and 8 + n sums count the uints
        /// before each field. For example, RefThreshold sits at 8 + 32 = 40, after Link, eight
        /// floats and Link2.
        /// </summary>
        public int Parse(byte[] buffer, int offset)
        {
            Link = BitConverter.ToUInt32(buffer, offset);
            // Enable is true only for exactly 1.0, while KneeEnable below accepts any nonzero
            // value. The reader overload requires 1 for both.
            Enable = BitConverter.ToSingle(buffer, offset + 4) == 1;
            GainMakeup = BitConverter.ToSingle(buffer, offset + 4 + 4);
            AttackTime = BitConverter.ToSingle(buffer, offset + 4 + 8);
            ReleaseTime = BitConverter.ToSingle(buffer, offset + 4 + 12);
            Threshold = BitConverter.ToSingle(buffer, offset + 4 + 16);
            Ratio = BitConverter.ToSingle(buffer, offset + 4 + 20);
            Knee = BitConverter.ToSingle(buffer, offset + 4 + 24);
            KneeEnable = BitConverter.ToSingle(buffer, offset + 4 + 28) != 0;
            // Link2 lies between float fields but, like Link, is decoded as a raw 32-bit unsigned
            // integer.
            Link2 = BitConverter.ToUInt32(buffer, offset + 4 + 32);
            RefThreshold = BitConverter.ToSingle(buffer, offset + 8 + 32);
            ClipMargin = BitConverter.ToSingle(buffer, offset + 8 + 36);
            RefAmpGain = BitConverter.ToSingle(buffer, offset + 8 + 40);
            DefAmpGain = BitConverter.ToSingle(buffer, offset + 8 + 44);
            DefAmpMax = BitConverter.ToSingle(buffer, offset + 8 + 48);
            // 15 fields × 4 bytes = 60, so the block ends right after DefAmpMax at offset 56.
            return 60;
        }

        /// <summary>
        /// Consumes exactly 60 bytes, matching the size the byte-array overload returns, so the
        /// next record starts right after it.
        /// </summary>
        public void Parse(BinaryReader reader)
        {
            // uint32_t
            Link = reader.ReadUInt32();
            // float
            Enable = reader.ReadSingle() == 1;
            // float
            GainMakeup = reader.ReadSingle();
            // float
            AttackTime = reader.ReadSingle();
            // float
            ReleaseTime = reader.ReadSingle();
            // float
            Threshold = reader.ReadSingle();
            // float
            Ratio = reader.ReadSingle();
            // float
            Knee = reader.ReadSingle();
            // boolean
            KneeEnable = reader.ReadSingle() == 1;
            // uint32_t
            Link2 = reader.ReadUInt32();
            // float
            RefThreshold = reader.ReadSingle();
            // float
            ClipMargin = reader.ReadSingle();
            // float
            RefAmpGain = reader.ReadSingle();
            // float
            DefAmpGain = reader.ReadSingle();
            // float
            DefAmpMax = reader.ReadSingle();
        }
    }
}
