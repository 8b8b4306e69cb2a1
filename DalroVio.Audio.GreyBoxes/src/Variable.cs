/*
 * Reads an 8-byte crossover setting: a filter type stored as a float, then a slope float. Boundary
 * and BoundaryAllowable read their own leading fields first and then call these methods.
 */
using System;
using System.IO;

namespace DalroVio.Audio.GreyBoxes
{
    public class Variable
    {
        public XoverFilterType Type { get; set; }
        public float Slope { get; set; }

        public Variable(XoverFilterType type = XoverFilterType.Bessel, float slope = 0) => Initialize(type, slope);
        void Initialize(XoverFilterType type, float slope)
        {
            Type = type;
            Slope = slope;
        }

        public int Parse(byte[] buffer, int offset)
        {
            // The float is truncated to int, narrowed to byte and cast to the enum without
            // checking that the value is defined, so 2.9f becomes 2.
            Type = (XoverFilterType)(byte)(int)BitConverter.ToSingle(buffer, offset);
            Slope = BitConverter.ToSingle(buffer, offset + 4);
            // Two 4-byte floats give the 8 that Boundary adds to its own 4.
            return 8;
        }

        public void Parse(BinaryReader reader)
        {
            Type = (XoverFilterType)(byte)(int)reader.ReadSingle();
            Slope = reader.ReadSingle();
        }

    }
}
