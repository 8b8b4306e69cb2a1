/*
 * Reads a whole settings image: a 48-byte header, a fixed block of identity bytes, flags and
 * reserved space, an 80-byte bounded filter, 64 unsigned words, and then 3152-byte leg records.
 * The BinaryReader overload builds the leg list: it always reads eight leg slots and keeps those
 * whose id is not -1. The byte-array overload only refills legs already in Legs, so it depends on
 * that list having been filled first.
 */
using System;
using System.IO;
using System.Linq;
using DalroVio.Collections.ObjectModel;
using DalroVio.Extensions;

namespace DalroVio.Audio.GreyBoxes
{
    public class GreyBox
    {
        public Header Header { get; set; }
        public uint FwType { get; set; }
        public byte[] Series { get; set; }
        public byte[] Revision { get; set; }
        public uint PellaraGeneratedFlag { get; set; }
        public uint BlankBoxFlag { get; set; }
        public uint DefaultIeqReset { get; set; }
        public byte[] Description { get; set; }
        public byte[] GunnessFocusing { get; set; }
        public BoundedFilter BoundedFilter { get; set; }
        public uint[] ExtraMemory { get; set; }
        public SimpleObservableCollection<Leg> Legs { get; set; }

        public GreyBox()
        {
            Header = new Header();
            Series = new byte[4];
            Revision = new byte[4];
            Description = new byte[16];
            GunnessFocusing = new byte[16];
            BoundedFilter = new BoundedFilter();
            ExtraMemory = new uint[64];
            // Legs starts with a placeholder whose Id is -1. Both Parse overloads leave it alone,
            // and legs read from a stream are appended after it.
            Legs = new SimpleObservableCollection<Leg> { new Leg { Id = -1, Label = "No Changes" } };
        }

        public int Parse(byte[] buffer, int offset = 0)
        {
            // off stays relative to offset and begins at the header's 48 bytes.
            int off = Header.Parse(buffer, offset);
            off += 2 * 4; // jumping 2 floats (4 bytes each), 1 in the beginning, 1 in the middle
            FwType = BitConverter.ToUInt32(buffer, offset + off);
            off += 4;
            // Array.Copy fills the existing arrays in place, so their constructor lengths (4, 4,
            // 16, 16) fix how many bytes are taken.
            Array.Copy(buffer, offset + off, Series, 0, Series.Length);
            off += Series.Length;
            Array.Copy(buffer, offset + off, Revision, 0, Revision.Length);
            off += Revision.Length;
            PellaraGeneratedFlag = BitConverter.ToUInt32(buffer, offset + off);
            off += 4;
            BlankBoxFlag = BitConverter.ToUInt32(buffer, offset + off);
            off += 4;
            DefaultIeqReset = BitConverter.ToUInt32(buffer, offset + off);
            off += 4;
            Array.Copy(buffer, offset + off, Description, 0, Description.Length);
            off += Description.Length;
            off += 4 * 4; // reserved
            Array.Copy(buffer, offset + off, GunnessFocusing, 0, GunnessFocusing.Length);
            off += GunnessFocusing.Length;
            off += 4 * 4 * 3; // reserved
            // By here off is 48 + 8 + 4 + 4 + 4 + 12 + 16 + 16 + 16 + 48 = 176. The filter's 80
            // bytes bring it to 256.
            off += BoundedFilter.Parse(buffer, offset + off);

            const int intSize = sizeof(int);
            // 64 words × 4 bytes = 256 bytes, so the leg data starts at relative byte 512.
            ExtraMemory = buffer.Aggregate(offset + off, intSize * ExtraMemory.Length, intSize, BitConverter.ToUInt32).ToArray();
            off += intSize * ExtraMemory.Length;

            // Only legs already in the collection are filled, in collection order, each moving off
            // forward by 3152 bytes. On a new GreyBox only the placeholder is present, so no leg
            // bytes are read.
            foreach (var leg in Legs.Where(x => x.Id != -1))
            {
                off += leg.Parse(buffer, offset + off);
            }
            return off;
        }

        public void Parse(BinaryReader reader)
        {
            // PDM_header_t | 4+4+4+4+32  
            Header.Parse(reader);
            reader.ReadBytes(2 * 4); //reserved
            FwType = reader.ReadUInt32();
            // Unlike the byte-array overload, these ReadBytes calls replace the arrays with new
            // ones, sized from the current lengths.
            Series = reader.ReadBytes(Series.Length);
            Revision = reader.ReadBytes(Revision.Length);
            PellaraGeneratedFlag = reader.ReadUInt32();
            BlankBoxFlag = reader.ReadUInt32();
            DefaultIeqReset = reader.ReadUInt32();
            Description = reader.ReadBytes(Description.Length);
            reader.ReadBytes(4 * 4);//resreved
            GunnessFocusing = reader.ReadBytes(GunnessFocusing.Length);
            reader.ReadBytes(4 * 4);//reserved
            // Together with the 16 bytes above, these 48 bytes match the 4 * 4 * 3 reserved skip
            // in the byte-array overload.
            reader.ReadBytes(4 * 8);//reserved
            BoundedFilter.Parse(reader);

            const int intSize = sizeof(int);
            ExtraMemory = reader.ReadBytes(intSize * ExtraMemory.Length).Aggregate(intSize, BitConverter.ToUInt32).ToArray();
            // All eight slots are consumed, because Leg.Parse uses up 3152 bytes even for an
            // unused slot. Only slots whose id is not -1 are added.
            for (int i = 0; i < 8; i++)
            {
                var leg = new Leg();
                if (leg.Parse(reader))
                    Legs.Add(leg);
            }
        }
    }
}
