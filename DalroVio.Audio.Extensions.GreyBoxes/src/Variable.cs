/*
 * Defines crossover filter types and a three-level family of boundary records: Variable reads type
 * and slope (8 bytes), Boundary prefixes a frequency (12 bytes) and BoundaryAllowable prefixes an
 * enable flag (16 bytes). Each Parse reads its own leading field, then calls the base version at
 * offset + 4 and adds 4 to its result.
 */
using System;
using System.IO;
namespace DalroVio.Audio.Extensions.GreyBoxes
{
    public enum XoverFilterType : byte
    {
        [System.ComponentModel.Description("Butterworth")] Butterworth,
        [System.ComponentModel.Description("Linkwitz-Riley")] LinkwitzRiley,
        [System.ComponentModel.Description("Bessel")] Bessel
    } ;

    public class Variable
    {
        public XoverFilterType Type { get; set; }

        public float Slope { get; set; }

        public Variable(XoverFilterType type = XoverFilterType.Bessel, float slope = 0)
        {
            Type = type;
            Slope = slope;
        }

        public Int32 Parse(Byte[] buffer, Int32 offset)
        {
            // The stored float is truncated into the byte-backed enum, so 1.0 gives LinkwitzRiley;
            // nothing limits it to the three members.
            Type = (XoverFilterType)BitConverter.ToSingle(buffer, offset);
            Slope = BitConverter.ToSingle(buffer, offset + 4);

            return 8;
        }

        public void Parse(BinaryReader reader)
        {
            Type = (XoverFilterType)reader.ReadSingle();
            Slope = reader.ReadSingle();
        }
    }

    public class Boundary : Variable
    {
        public float Freq { get; set; }

        public Boundary(float freq = 0, XoverFilterType type = XoverFilterType.Bessel, float slope = 0)
            : base(type, slope)
        {
            Freq = freq;
        }

        /// <summary>
        /// Declared with new, not override, so which Parse runs depends on the variable's declared
        /// type; a BoundaryAllowable held as a Boundary parses only 12 bytes.
        /// </summary>
        public new Int32 Parse(Byte[] buffer, Int32 offset)
        {
            Freq = BitConverter.ToSingle(buffer, offset);

            return 4 + base.Parse(buffer, offset + 4);
        }

        public new void Parse(BinaryReader reader)
        {
            Freq = reader.ReadSingle();

            base.Parse(reader);
        }
    }

    public class BoundaryAllowable : Boundary
    {
        public Boolean Enable { get; set; }

        public BoundaryAllowable(Boolean enable = false, float freq = 0, XoverFilterType type = XoverFilterType.Bessel, float slope = 0)
            : base(freq, type, slope)
        {
            Enable = enable;
        }

        public new Int32 Parse(Byte[] buffer, Int32 offset)
        {
            // Nonzero counts as enabled here, but the reader overload needs exactly 1.0.
            Enable = BitConverter.ToSingle(buffer, offset) == 0 ? false : true;

            return 4 + base.Parse(buffer, offset + 4);
        }

        public new void Parse(BinaryReader reader)
        {
            Enable = reader.ReadSingle() == 1 ? true : false;

            base.Parse(reader);
        }
    }


}
