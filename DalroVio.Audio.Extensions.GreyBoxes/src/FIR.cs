/*
 * Parses an FIR block of 389 floats (1556 bytes): a skipped word, enable, point count, size, 250
 * main coefficients, another skipped word and 134 expanded coefficients. The array lengths set in
 * the constructor decide how many bytes each overload reads.
 */
using System;
using System.Linq;
using System.IO;
using DalroVio.Extensions;
namespace DalroVio.Audio.Extensions.GreyBoxes
{
    public class FIR
    {
        public Boolean Enable { get; set; }

        public float Points { get; set; }

        public float Size { get; set; }

        public float[] Coefs { get; set; }

        public float[] ExpandedCoefs { get; set; }

        public FIR()
        {
            Coefs = new float[Constants.EFFECTIDFIR_COEFS];
            ExpandedCoefs = new float[Constants.EFFECTIDEXPANDFIR_COEFS];

            Enable = false;
            Points = 0;
            Size = 0;
        }

        public Int32 Parse(Byte[] buffer, Int32 offset)
        {
            Enable = BitConverter.ToSingle(buffer, offset + 4) == 1 ? true : false;
            Points = BitConverter.ToSingle(buffer, offset + 8);
            Size = BitConverter.ToSingle(buffer, offset + 12);

            // Coefficients begin at byte 16, after the four leading words.
            Coefs = buffer.Aggregate(offset + 16, 4 * (Coefs.Length), 4, BitConverter.ToSingle).ToArray();

            // The expanded coefficients start at 4 × (5 + 250) = 1020, leaving the word at 1016
            // unread, mirroring the discarded ReadSingle in the reader overload.
            ExpandedCoefs = buffer.Aggregate(offset + 4 * (5 + Coefs.Length), 4 * ExpandedCoefs.Length, 4, BitConverter.ToSingle).ToArray();

            return 4 * (5 + Coefs.Length + ExpandedCoefs.Length);
        }

        public void Parse(BinaryReader reader)
        {
            reader.ReadSingle();

            Enable = reader.ReadSingle() == 1 ? true : false;
            Points = reader.ReadSingle();
            Size = reader.ReadSingle();

            Coefs = reader.ReadBytes(4 * Coefs.Length).Aggregate(4, BitConverter.ToSingle).ToArray();

            reader.ReadSingle();

            ExpandedCoefs = reader.ReadBytes(4 * ExpandedCoefs.Length).Aggregate(4, BitConverter.ToSingle).ToArray();
        }
    }
}
