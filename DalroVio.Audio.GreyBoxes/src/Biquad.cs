/*
 * Holds one biquad section as four float coefficients, a gain and an enable flag, all read from 24
 * bytes at a byte-array offset or from a BinaryReader.
 */
using System;
using System.IO;
using System.Linq;
using DalroVio.Extensions;

namespace DalroVio.Audio.GreyBoxes
{
    public class Biquad
    {
        public float[] Coefs { get; set; }
        public float Gain { get; set; }
        public bool Enable { get; set; }

        public Biquad()
        {
            Coefs = new float[4];
            Enable = false;
            Gain = 0;
        }

        public int Parse(byte[] buffer, int offset)
        {
            // The current Coefs length, 4 by default, sets how many bytes (16) go to Aggregate.
            // Gain and Enable are then located from the new array's length, so it must keep four
            // entries for the 24 returned below to hold.
            Coefs = buffer.Aggregate(offset, 4 * Coefs.Length, 4, BitConverter.ToSingle).ToArray();
            Gain = BitConverter.ToSingle(buffer, offset + 4 * Coefs.Length);
            Enable = BitConverter.ToSingle(buffer, offset + 4 * (Coefs.Length + 1)) != 0;
            return 4 * (2 + Coefs.Length);
        }

        public void Parse(BinaryReader reader)
        {
            Coefs = reader.ReadBytes(4 * Coefs.Length).Aggregate(4, BitConverter.ToSingle).ToArray();
            Gain = reader.ReadSingle();
            Enable = reader.ReadSingle() == 1;
        }
    }
}
