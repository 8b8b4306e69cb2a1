/*
 * Parses one 3152-byte leg record: Id and label, crossover filter, ten-band EQ, FIR, IIR, five
 * scalar floats, two dynamic EQs, the compressor block, 64 words of extra memory and a trailing
 * LoadVerify word. Nested parts are created in the constructor and overwritten by each Parse call.
 * The array overload returns the bytes consumed, while the reader overload returns false and skips
 * the rest of the record when Id is LEG_INVALID_ID, which GreyBox uses to drop empty slots.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;
using DalroVio.Extensions;

namespace DalroVio.Audio.Extensions.GreyBoxes
{
    public class Leg
    {
        /// <summary>
        /// Raw label bytes; the current length, 32 from the constructor, decides how many label
        /// bytes both Parse overloads read.
        /// </summary>
        private Byte[] m_Label;

        public Int32 Id { get; set; }

        public String Label
        {
            get
            {
                // Decodes with Encoding.Default and removes NUL padding from both ends.
                return Encoding.Default.GetString(m_Label).Trim('\0');
            }
            set
            {
                // Replaces the array with one sized to the encoded text, so a leg whose Label was
                // set, such as the 10-character placeholder, no longer has a 32-byte label.
                m_Label = Encoding.Default.GetBytes(value);
            }
        }

        public GenericFilter XoverFilter { get; set; }

        public EqTenBand TenBandsEq { get; set; }

        public FIR Fir { get; set; }

        public IIR Iir { get; set; }

        public float Delay { get; set; }

        public Boolean AirlossEnable { get; set; }

        public float AirlossDistance { get; set; }

        public float Fader { get; set; }

        public Boolean Polarity { get; set; }

        public DynamicEq DynamicEq1 { get; set; }

        public DynamicEq DynamicEq2 { get; set; }

        public ComprExc CompressorLimiter { get; set; }

        public UInt32[] ExtraMemory { get; set; }

        public Int32 LoadVerify { get; set; }

        public Leg()
        {
            m_Label = new Byte[Constants.LABEL_SIZE];
            XoverFilter = new GenericFilter();
            TenBandsEq = new EqTenBand(false);
            Fir = new FIR();
            Iir = new IIR();
            DynamicEq1 = new DynamicEq(0, 0);
            DynamicEq2 = new DynamicEq(0, 0);
            CompressorLimiter = new ComprExc();
            ExtraMemory = new UInt32[Constants.EXTRAMEMORY_SIZE];
        }

        public Int32 Parse(Byte[] buffer, Int32 offset)
        {
            // The offset starts past the 4-byte Id and the label, 36 bytes for the default label,
            // before the crossover filter.
            Int32 offNext = sizeof(UInt32) + m_Label.Length;

            Id = BitConverter.ToInt32(buffer, offset);
            Array.Copy(buffer, offset + sizeof(UInt32), m_Label, 0, m_Label.Length);
            offNext += XoverFilter.Parse(buffer, offset + offNext);

            offNext += TenBandsEq.Parse(buffer, offset + offNext);

            offNext += Fir.Parse(buffer, offset + offNext);

            offNext += Iir.Parse(buffer, offset + offNext);

            Delay = BitConverter.ToSingle(buffer, offset + offNext);
            offNext += sizeof(float);

            // AirlossEnable and Polarity count as true only for exactly 1.0.
            AirlossEnable = BitConverter.ToSingle(buffer, offset + offNext) == 1 ? true : false;
            offNext += sizeof(float);

            AirlossDistance = BitConverter.ToSingle(buffer, offset + offNext);
            offNext += sizeof(float);

            Fader = BitConverter.ToSingle(buffer, offset + offNext);
            offNext += sizeof(float);

            Polarity = BitConverter.ToSingle(buffer, offset + offNext) == 1 ? true : false;
            offNext += sizeof(float);

            offNext += DynamicEq1.Parse(buffer, offset + offNext);

            offNext += DynamicEq2.Parse(buffer, offset + offNext);

            offNext += CompressorLimiter.Parse(buffer, offset + offNext);

            ExtraMemory = buffer.Aggregate(offset + offNext, sizeof(UInt32) * ExtraMemory.Length, sizeof(UInt32), BitConverter.ToUInt32).ToArray();
            offNext += sizeof(UInt32) * ExtraMemory.Length;

            // Trace: 2892 bytes precede ExtraMemory, its 256 bytes place LoadVerify at 3148, and
            // this word brings the total to 3152, equal to LEG_DIM.
            LoadVerify = BitConverter.ToInt32(buffer, offset + offNext);
            offNext += sizeof(Int32);

            return offNext;
        }

        public Boolean Parse(BinaryReader reader)
        {
            Id = reader.ReadInt32();

            if (Id == Constants.LEG_INVALID_ID)
            {
                // Marshal.SizeOf of Int32 is 4, so 3148 bytes are skipped, leaving the reader at
                // the next leg slot whether or not this one is used.
                reader.ReadBytes(Constants.LEG_DIM - Marshal.SizeOf(Id.GetType()));

                return false;
            }

            m_Label = reader.ReadBytes(m_Label.Length);

            XoverFilter.Parse(reader);

            TenBandsEq.Parse(reader);

            Fir.Parse(reader);

            Iir.Parse(reader);

            Delay = reader.ReadSingle();
            AirlossEnable = reader.ReadSingle() == 1 ? true : false;
            AirlossDistance = reader.ReadSingle();

            Fader = reader.ReadSingle();
            Polarity = reader.ReadSingle() == 1 ? true : false;
            DynamicEq1.Parse(reader);
            DynamicEq2.Parse(reader);

            CompressorLimiter.Parse(reader);

            ExtraMemory = reader.ReadBytes(ExtraMemory.Length * 4).Aggregate(4, BitConverter.ToUInt32).ToArray();
            LoadVerify = reader.ReadInt32();

            return true;
        }
    }
}
