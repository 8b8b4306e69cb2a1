/*
 * Reads a 208-byte block: an ignored float, an enable flag at byte 4, then ten 20-byte EqBand
 * records. The records are parsed in array order into the bands the constructor creates.
 */
using System;
using System.IO;

namespace DalroVio.Audio.GreyBoxes
{
    public class EqTenBand
    {
        public EqBand[] TenBands { get; set; }
        public bool Enable { get; set; }

        public EqTenBand(bool enable = false)
        {
            Enable = enable;
            TenBands = new EqBand[10];
            // Filling every slot lets both Parse loops call each band directly. The count of 10
            // fixes the block size at 8 + 10 × 20.
            for (int i = 0; i < TenBands.Length; i++)
                TenBands[i] = new EqBand(false);
        }

        public int Parse(byte[] buffer, int offset)
        {
            int off = 8; // jumping 1 floats (4 bytes each), 1 in the middle
            Enable = BitConverter.ToSingle(buffer, offset + 4) != 0;
            foreach (var band in TenBands)
            {
                off += band.Parse(buffer, offset + off);
            }
            return off;
        }

        public void Parse(BinaryReader reader)
        {
            // float
            reader.ReadSingle();
            // boolean
            Enable = reader.ReadSingle() == 1;
            // Nothing but the stream position locates each band, so they must be read in array
            // order.
            foreach (var band in TenBands)
            {
                band.Parse(reader);
            }
        }

    }
}
