/*
 * Holds one biquad section, coefficients followed by a gain and an enable flag, filled from a byte
 * array or a BinaryReader; IIR keeps a fixed array of these.
 */
using System;
using System.Linq;
using System.IO;
using DalroVio.Extensions;

namespace DalroVio.Audio.Extensions.GreyBoxes
{
    public class Biquad
    {
        public float[] Coefs { get; set; }

        public float Gain { get; set; }

        public Boolean Enable { get; set; }

        public Biquad()
        {
            Coefs = new float[4];
            Enable = false;
            Gain = 0;
        }

        public Int32 Parse(Byte[] buffer, int offset)
        {
            // The byte count comes from the current Coefs length, 4 by default, giving 24 bytes:
            // coefficients at 0–15, gain at 16, enable at 20.
            Coefs = buffer.Aggregate(offset, 4 * Coefs.Length, 4, BitConverter.ToSingle).ToArray();

            Gain = BitConverter.ToSingle(buffer, offset + 4 * (Coefs.Length));

            Enable = BitConverter.ToSingle(buffer, offset + 4 * (Coefs.Length + 1)) == 0 ? false : true;

            return 4 * (2 + Coefs.Length);
        }

        public void Parse(BinaryReader reader)
        {
            Coefs = (reader.ReadBytes(4 * Coefs.Length)).Aggregate(4, BitConverter.ToSingle).ToArray();

            Gain = reader.ReadSingle();
            Enable = reader.ReadSingle() == 1 ? true : false;
        }
    }
}
