/*
 * Reads a 40-byte filter block: an ignored float, an enable flag at byte 4, and two 16-byte
 * BoundaryAllowable records, high-pass first and low-pass second.
 */
using System;
using System.IO;

namespace DalroVio.Audio.GreyBoxes
{
    public class GenericFilter
    {
        public bool Enable { get; set; }
        public BoundaryAllowable Hpf { get; set; }
        public BoundaryAllowable Lpf { get; set; }

        public GenericFilter()
        {
            Enable = false;
            Hpf = new BoundaryAllowable(false, 0, XoverFilterType.Bessel, 0);
            Lpf = new BoundaryAllowable(false, 0, XoverFilterType.Bessel, 0);
        }

        public int Parse(byte[] buffer, int offset)
        {
            int off = 8; // jumping 1 floats (4 bytes each), 1 in the middle
            // Only exactly 1.0 enables. 8 + 16 + 16 gives the 40 returned below.
            Enable = BitConverter.ToSingle(buffer, offset + 4) == 1;
            off += Hpf.Parse(buffer, offset + off);
            off += Lpf.Parse(buffer, offset + off);
            return off;
        }

        public void Parse(BinaryReader reader)
        {
            // float
            reader.ReadSingle();
            // boolean
            Enable = reader.ReadSingle() == 1;
            // Hpf and Lpf are typed BoundaryAllowable, so their 16-byte Parse methods run,
            // including the leading enable float.
            Hpf.Parse(reader);
            Lpf.Parse(reader);
        }

    }
}
