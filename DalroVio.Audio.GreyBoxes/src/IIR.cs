/*
 * Reads a 772-byte block: one ignored float, then 32 biquad sections of 24 bytes each, in array
 * order.
 */
using System.IO;

namespace DalroVio.Audio.GreyBoxes
{
    public class IIR
    {
        public Biquad[] Biquads { get; set; }

        public IIR()
        {
            // The count of 32 and the pre-created sections fix the layout: 4 + 32 × 24 = 772.
            Biquads = new Biquad[32];

            for (int i = 0; i < Biquads.Length; i++)
                Biquads[i] = new Biquad();
        }

        public int Parse(byte[] buffer, int offset)
        {
            // Starts at 4 to skip the leading float.
            int off = 4;
            foreach (var biquad in Biquads)
            {
                off += biquad.Parse(buffer, offset + off);
            }
            return off;
        }

        public void Parse(BinaryReader reader)
        {
            // float
            reader.ReadSingle();
            foreach (var biquad in Biquads)
            {
                biquad.Parse(reader);
            }
        }
    }
}
