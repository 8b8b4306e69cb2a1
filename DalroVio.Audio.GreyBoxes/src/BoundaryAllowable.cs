/*
 * Puts an enable flag, stored as a float, in front of a Boundary, giving a 16-byte record of
 * Enable, Freq, type and slope.
 */
using System;
using System.IO;

namespace DalroVio.Audio.GreyBoxes
{
    public class BoundaryAllowable: Boundary
    {
        public bool Enable { get; set; }

        public BoundaryAllowable(bool enable = false, float freq = 0, XoverFilterType type = XoverFilterType.Bessel, float slope = 0) : base(freq, type, slope)
        {
            Enable = enable;
        }

        public new int Parse(byte[] buffer, int offset)
        {
            // Any nonzero value enables here, but the reader overload requires exactly 1. These
            // methods hide the base ones, so the declared type of a reference decides which layout
            // is read.
            Enable = BitConverter.ToSingle(buffer, offset) != 0;
            return 4 + base.Parse(buffer, offset + 4);
        }

        public new void Parse(BinaryReader reader)
        {
            Enable = reader.ReadSingle() == 1;
            base.Parse(reader);
        }

    }
}
