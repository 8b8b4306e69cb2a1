/*
 * Reads a 100-byte dynamic EQ block: two floats (Link and DetectSelect), a 20-byte detection
 * EqBand, a 32-byte AGC, a 20-byte EqBand stored as Resum, and 20 reserved bytes. Both overloads
 * read these in the same order. The byte-array version adds up the sizes each part returns.
 */
using System;
using System.IO;

namespace DalroVio.Audio.GreyBoxes
{
    public class DynamicEq
    {
        public float Link { get; set; }
        public float DetectSelect { get; set; }
        public EqBand Detect { get; set; }
        public AGC Agc { get; set; }
        public EqBand Resum { get; set; }

        public DynamicEq(float link = 0, float detectSelect = 0)
        {
            Link = link;
            DetectSelect = detectSelect;
            Detect = new EqBand(false);
            Agc = new AGC();
            Resum = new EqBand(false);
        }

        public int Parse(byte[] buffer, int offset)
        {
            // Starts at 8 to step past the two floats read directly below. 8 + 20 + 32 + 20 + 20 =
            // 100.
            int off = 8;
            Link = BitConverter.ToSingle(buffer, offset);
            DetectSelect = BitConverter.ToSingle(buffer, offset + 4);
            off += Detect.Parse(buffer, offset + off);
            off += Agc.Parse(buffer, offset + off);
            off += Resum.Parse(buffer, offset + off);
            off += 20; // reserved
            return off;
        }

        public void Parse(BinaryReader reader)
        {
            // [Array(float, 2)]
            Link = reader.ReadSingle();
            DetectSelect = reader.ReadSingle();
            Detect.Parse(reader);
            Agc.Parse(reader);
            Resum.Parse(reader);
            // Discarding the 20 reserved bytes leaves the stream where the byte-array overload's
            // returned size points.
            reader.ReadBytes(20);
        }
    }
}
