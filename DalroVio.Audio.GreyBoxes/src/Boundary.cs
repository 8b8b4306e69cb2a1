/*
 * Extends Variable with a leading frequency float, giving a 12-byte record: Freq at 0, then the
 * type and slope that Variable reads at 4 and 8.
 */
using System;
using System.IO;

namespace DalroVio.Audio.GreyBoxes
{
    public class Boundary: Variable
    {
        public float Freq { get; set; }
        
        public Boundary (float freq = 0, XoverFilterType type = XoverFilterType.Bessel, float slope = 0) : base(type, slope)
        {
            Freq = freq;
        }

        /// <summary>
        /// This hides the base method rather than overriding it, so a Variable-typed reference to a
        /// Boundary skips Freq and reads only 8 bytes.
        /// </summary>
        public new int Parse(byte[] buffer, int offset)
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
}
