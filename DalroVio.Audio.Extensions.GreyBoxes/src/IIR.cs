/*
 * Parses an IIR block: one skipped float, then BIQUAD_NUM Biquad sections filled in place in array
 * order.
 */
using System;
using System.IO;
namespace DalroVio.Audio.Extensions.GreyBoxes
{
    public class IIR
    {
        public Biquad[] Biquads { get; set; }

        public IIR()
        {
            Biquads = new Biquad[Constants.BIQUAD_NUM];

            for (int i = 0; i < Biquads.Length; ++i)
                Biquads[i] = new Biquad();
        }

        public Int32 Parse(Byte[] buffer, Int32 offset)
        {
            // Starting at 4 skips the leading word; with 32 sections of 24 bytes the block spans 4
            // + 768 = 772 bytes.
            Int32 offNext = 4;

            foreach (Biquad bq in Biquads)
            {
                offNext += bq.Parse(buffer, offset + offNext);
            }

            return offNext;
        }

        public void Parse(BinaryReader reader)
        {
            reader.ReadSingle();

            foreach (Biquad bq in Biquads)
            {
                bq.Parse(reader);
            }
        }
    }
}
