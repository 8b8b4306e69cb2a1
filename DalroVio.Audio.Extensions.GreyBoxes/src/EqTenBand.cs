/*
 * Parses a ten-band EQ block: a skipped float, an enable flag, then Constants.EQBAND_NUM EqBand
 * records filled in place, 8 + 10 × 20 = 208 bytes in all.
 */
using System;
using System.IO;
namespace DalroVio.Audio.Extensions.GreyBoxes
{
    public class EqTenBand
    {
        public EqBand[] TenBands { get; set; }

        public Boolean Enable { get; set; }

        public EqTenBand(Boolean enable = false)
        {
            Enable = enable;
            TenBands = new EqBand[Constants.EQBAND_NUM];
            for (int i = 0; i < TenBands.Length; ++i)
                TenBands[i] = new EqBand(false, 0, 0, 0, EqBandFilterType.LowPass);
        }

        public Int32 Parse(Byte[] buffer, Int32 offset)
        {
            Int32 offNext = 8;

            // Bytes 0–3 are not read; the flag at byte 4 counts as enabled for any nonzero value,
            // while the reader overload requires exactly 1.0.
            Enable = BitConverter.ToSingle(buffer, offset + 4) == 0 ? false : true;
            foreach (EqBand eq in TenBands)
            {
                offNext += eq.Parse(buffer, offset + offNext);
            }

            return offNext;
        }

        public void Parse(BinaryReader reader)
        {
            reader.ReadSingle();

            Enable = reader.ReadSingle() == 1 ? true : false;

            foreach(EqBand eq in TenBands)
            {
                eq.Parse(reader);
            }
        }

    }
}
