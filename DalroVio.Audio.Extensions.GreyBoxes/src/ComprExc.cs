/*
 * Decodes the 60-byte record a leg keeps as its CompressorLimiter: fifteen 4-byte fields, two
 * unsigned integers and thirteen floats, from a byte array or a BinaryReader. Both overloads visit
 * the fields in the same order, and the array overload returns the size so a caller can advance to
 * the next record.
 */
using System;
using System.IO;
namespace DalroVio.Audio.Extensions.GreyBoxes
{
    public class ComprExc
    {
        public UInt32 Link { get; set; }

        public Boolean Enable { get; set; }

        public float GainMakeup { get; set; }

        public float AttackTime { get; set; }

        public float ReleaseTime { get; set; }

        public float Threshold { get; set; }

        public float Ratio { get; set; }

        public float Knee { get; set; }

        public Boolean KneeEnable { get; set; }

        public UInt32 Link2 { get; set; }

        public float RefThreshold { get; set; }

        public float ClipMargin { get; set; }

        public float RefAmpGain { get; set; }

        public float DefAmpGain { get; set; }

        public float DefAmpMax { get; set; }

        public Int32 Parse(Byte[] buffer, Int32 offset)
        {
            Link = BitConverter.ToUInt32(buffer, offset);
            // Enable counts only when the float is exactly 1.0; KneeEnable below accepts any
            // nonzero value here but only 1.0 in the reader overload.
            Enable = BitConverter.ToSingle(buffer, offset + 4) == 1 ? true : false;
            // From here each offset is written as 4 plus a running step, so GainMakeup sits at
            // byte 8 and KneeEnable at byte 32 of the record.
            GainMakeup = BitConverter.ToSingle(buffer, 4 + offset + 4);
            AttackTime = BitConverter.ToSingle(buffer, 4 + offset + 8);
            ReleaseTime = BitConverter.ToSingle(buffer, 4 + offset + 12);
            Threshold = BitConverter.ToSingle(buffer, 4 + offset + 16);
            Ratio = BitConverter.ToSingle(buffer, 4 + offset + 20);
            Knee = BitConverter.ToSingle(buffer, 4 + offset + 24);
            KneeEnable = BitConverter.ToSingle(buffer, 4 + offset + 28) == 0 ? false : true;

            // The second integer sits at byte 36, and the five floats after it are written as 8
            // plus a step, placing RefThreshold at 40 and DefAmpMax at 56.
            Link2 = BitConverter.ToUInt32(buffer, 4 + offset + 32);
            RefThreshold = BitConverter.ToSingle(buffer, 4 + 4 + offset + 32);
            ClipMargin = BitConverter.ToSingle(buffer, 4 + 4 + offset + 36);
            RefAmpGain = BitConverter.ToSingle(buffer, 4 + 4 + offset + 40);
            DefAmpGain = BitConverter.ToSingle(buffer, 4 + 4 + offset + 44);
            DefAmpMax = BitConverter.ToSingle(buffer, 4 + 4 + offset + 48);

            return 4 * 15;
        }

        public void Parse(BinaryReader reader)
        {
            Link = reader.ReadUInt32();
            Enable = reader.ReadSingle() == 1 ? true : false;
            GainMakeup = reader.ReadSingle();
            AttackTime = reader.ReadSingle();
            ReleaseTime = reader.ReadSingle();
            Threshold = reader.ReadSingle();
            Ratio = reader.ReadSingle();
            Knee = reader.ReadSingle();
            KneeEnable = reader.ReadSingle() == 1 ? true : false;

            Link2 = reader.ReadUInt32();
            RefThreshold = reader.ReadSingle();
            ClipMargin = reader.ReadSingle();
            RefAmpGain = reader.ReadSingle();
            DefAmpGain = reader.ReadSingle();
            DefAmpMax = reader.ReadSingle();
        }
    }
}
