/*
 * Parses a 100-byte dynamic EQ record: two leading floats, a detection EqBand, an AGC block and a
 * second EqBand, then 20 bytes that are skipped. The nested objects are created in the constructor
 * and overwritten in place, so both overloads rely on them being non-null.
 */
using System;
using System.IO;
namespace DalroVio.Audio.Extensions.GreyBoxes
{
    public class DynamicEq
    {
        public float Link { get; set; }

        public float DetectSelect { get; set; }

        public EqBand Detect { get; set; }

        public AGC Agc { get; set; }

        public EqBand Resum { get; set; }

        public DynamicEq(float link = 0, float detectSelect = 0)
        {
            Link = link;
            DetectSelect = detectSelect;
            Detect = new EqBand(false, 0, 0, 0, EqBandFilterType.LowPass);
            Agc = new AGC();
            Resum = new EqBand(false, 0, 0, 0, EqBandFilterType.LowPass);
        }

        public Int32 Parse(Byte[] buffer, Int32 offset)
        {
            Int32 offNext = 8;
            Link = BitConverter.ToSingle(buffer, offset);
            DetectSelect = BitConverter.ToSingle(buffer, offset + 4);
            offNext += Detect.Parse(buffer, offset +  offNext);
            offNext += Agc.Parse(buffer, offset + offNext);
            offNext += Resum.Parse(buffer, offset + offNext);
            // Trace: 8 + 20 + 32 + 20 = 80, plus the 20 skipped bytes gives the 100 returned.
            offNext += 20;

            return offNext;
        }

        public void Parse(BinaryReader reader)
        {
            Link = reader.ReadSingle();
            DetectSelect = reader.ReadSingle();

            Detect.Parse(reader);
            Agc.Parse(reader);
            Resum.Parse(reader);

            reader.ReadBytes(20);
        }
    }
}
