/*
 * Holds one 3152-byte leg record: an id, a 32-byte label, filter, EQ, FIR and IIR blocks, five
 * scalar floats, two dynamic EQs, a compressor block, 64 unsigned words and a final integer. The
 * byte-array overload always parses the whole record and returns its size. The reader overload
 * reads the id first; if it is -1, it skips the rest of the slot and returns false so the caller
 * can drop it. Label shows the raw bytes as text, and NormalizedLabel pulls one segment out of it.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using DalroVio.Extensions;

namespace DalroVio.Audio.GreyBoxes
{
    public class Leg
    {
        /// <summary>
        /// Raw label bytes. Its length is also the label field size both Parse overloads read, so
        /// it must be 32 when parsing. Assigning Label replaces it with the encoded string at that
        /// string's own length.
        /// </summary>
        private byte[] m_Label;

        public int Id { get; set; }
        public string Label
        {
            // Decoded with the platform default encoding and trimmed of NUL characters at both
            // ends, so a zero-filled field reads as an empty string.
            get { return Encoding.Default.GetString(m_Label).Trim('\0'); }
            set => m_Label = Encoding.Default.GetBytes(value);
        }

        public string NormalizedLabel
        {
            get
            {
                if (Label is null)
                    return Label;

                // Returns only the second underscore-separated piece. "Leg(2)_Tweeter" gives
                // "Tweeter", "Leg(3)_80_2000" gives "80", and a label with no underscore comes
                // back unchanged.
                var value = Label.Split('_');
                if (value.Length > 1)
                    return value[1];
                return Label;
            }
        }

        public GenericFilter XoverFilter { get; set; }
        public EqTenBand TenBandsEq { get; set; }
        public FIR Fir { get; set; }
        public IIR Iir { get; set; }
        public float Delay { get; set; }
        public bool AirlossEnable { get; set; }
        public float AirlossDistance { get; set; }
        public float Fader { get; set; }
        public bool Polarity { get; set; }
        public DynamicEq DynamicEq1 { get; set; }
        public DynamicEq DynamicEq2 { get; set; }
        public ComprExc CompressorLimiter { get; set; }
        public uint[] ExtraMemory { get; set; }
        public int LoadVerify { get; set; }

        public Leg()
        {
            m_Label = new byte[32];
            XoverFilter = new GenericFilter();
            TenBandsEq = new EqTenBand(false);
            Fir = new FIR();
            Iir = new IIR();
            DynamicEq1 = new DynamicEq();
            DynamicEq2 = new DynamicEq();
            CompressorLimiter = new ComprExc();
            ExtraMemory = new uint[64];
        }

        public int Parse(byte[] buffer, int offset)
        {
            // off begins at 36, after the 4-byte Id and the 32-byte label.
            int off = 4 + m_Label.Length; // End of Label (32+4)
            Id = BitConverter.ToInt32(buffer, offset);
            Array.Copy(buffer, offset + 4, m_Label, 0, m_Label.Length);
            off += XoverFilter.Parse(buffer, offset + off);
            off += TenBandsEq.Parse(buffer, offset + off);
            off += Fir.Parse(buffer, offset + off);
            off += Iir.Parse(buffer, offset + off);
            // Relative offsets so far are 36 + 40 + 208 + 1556 + 772 = 2612, where these five
            // floats start.
            Delay = BitConverter.ToSingle(buffer, offset + off);
            off += 4;
            // Only exactly 1.0 counts as true, here and for Polarity.
            AirlossEnable = BitConverter.ToSingle(buffer, offset + off) == 1;
            off += 4;
            AirlossDistance = BitConverter.ToSingle(buffer, offset + off);
            off += 4;
            Fader = BitConverter.ToSingle(buffer, offset + off);
            off += 4;
            Polarity = BitConverter.ToSingle(buffer, offset + off) == 1;
            off += 4;
            // Starting from 2632, adding 100 + 100 + 60 brings off to 2892 before the extra memory
            // words.
            off += DynamicEq1.Parse(buffer, offset + off);
            off += DynamicEq2.Parse(buffer, offset + off);
            off += CompressorLimiter.Parse(buffer, offset + off);

            const int intSize = sizeof(int);
            ExtraMemory = buffer.Aggregate(offset + off, intSize * ExtraMemory.Length, intSize, BitConverter.ToUInt32).ToArray();
            off += intSize * ExtraMemory.Length;

            // After 256 bytes of extra memory this value sits at 3148, giving a total of 3152.
            LoadVerify = BitConverter.ToInt32(buffer, offset + off);
            off += 4;
            return off;
        }

        public bool Parse(BinaryReader reader)
        {
            Id = reader.ReadInt32();
            // Reading the id first lets an unused slot be recognised before anything else is
            // decoded.
            if (Id != -1)
            {
                m_Label = reader.ReadBytes(m_Label.Length);
                XoverFilter.Parse(reader);
                TenBandsEq.Parse(reader);
                Fir.Parse(reader);
                Iir.Parse(reader);
                // float
                Delay = reader.ReadSingle();
                //bool
                AirlossEnable = reader.ReadSingle() == 1;
                // float
                AirlossDistance = reader.ReadSingle();
                // float
                Fader = reader.ReadSingle();
                // boolean
                Polarity = reader.ReadSingle() == 1;
                DynamicEq1.Parse(reader);
                DynamicEq2.Parse(reader);
                CompressorLimiter.Parse(reader);

                const int intSize = sizeof(int);
                ExtraMemory = reader.ReadBytes(intSize * ExtraMemory.Length).Aggregate(intSize, BitConverter.ToUInt32).ToArray();

                LoadVerify = reader.ReadInt32();
                return true;
            }
            else
            {
                // Just skip this instance, reader pointer still pointing to where we need it
                reader.ReadBytes(3152 - Marshal.SizeOf(Id.GetType()));
                // False tells the caller not to keep this instance, and its other fields keep
                // their constructor defaults.
                return false;
            }
        }
    }
}
