/*
 * Reads a 1556-byte FIR block: a reserved float, an enable flag, Points and Size, 250
 * coefficients, another reserved float, then 134 further coefficients. The array lengths set in
 * the constructor decide how many bytes each Parse reads, so they define the layout.
 */
using System;
using System.IO;
using System.Linq;
using DalroVio.Extensions;

namespace DalroVio.Audio.GreyBoxes
{
    public class FIR
    {
        public bool Enable { get; set; }
        public float Points { get; set; }
        public float Size { get; set; }
        public float[] Coefs { get; set; }

        public float[] ExpandedCoefs { get; set; }

        public FIR()
        {
            Coefs = new float[250];
            ExpandedCoefs = new float[134];
            Enable = false;
            Points = 0;
            Size = 0;
        }

        public int Parse(byte[] buffer, int offset)
        {
            // Bytes 0 to 3 are skipped, and Enable is true only for exactly 1.0.
            Enable = BitConverter.ToSingle(buffer, offset + 4) == 1;
            Points = BitConverter.ToSingle(buffer, offset + 8);
            Size = BitConverter.ToSingle(buffer, offset + 12);
            Coefs = buffer.Aggregate(offset + 16, 4 * Coefs.Length, 4, BitConverter.ToSingle).ToArray();
            // The second array starts at 4 × (5 + 250) = 1020. That is past the four leading
            // floats, the 1000 coefficient bytes and the reserved float at 1016.
            ExpandedCoefs = buffer.Aggregate(offset + 4 * (5 + Coefs.Length), 4 * ExpandedCoefs.Length, 4, BitConverter.ToSingle).ToArray();
            // 4 × (5 + 250 + 134) = 1556 bytes.
            return 4 * (5 + Coefs.Length + ExpandedCoefs.Length);
        }

        public void Parse(BinaryReader reader)
        {
            // float reserved 1
            reader.ReadSingle();
            Enable = reader.ReadSingle() == 1;
            Points = reader.ReadSingle();
            Size = reader.ReadSingle();
            Coefs = reader.ReadBytes(4 * Coefs.Length).Aggregate(4, BitConverter.ToSingle).ToArray();
            // reserved 2
            reader.ReadSingle();
            ExpandedCoefs = reader.ReadBytes(4 * ExpandedCoefs.Length).Aggregate(4, BitConverter.ToSingle).ToArray();
        }

    }
}
