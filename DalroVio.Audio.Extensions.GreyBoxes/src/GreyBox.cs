/*
 * Decodes a whole grey-box image: a 48-byte Header, fixed identity fields and reserved gaps, the
 * bounded crossover filter, 64 words of extra memory and then per-leg records. Both overloads walk
 * the same layout; the array overload sums each part's returned size into offNext, while the
 * reader overload consumes bytes in order. Legs starts with a placeholder leg whose Id is
 * LEG_INVALID_ID, labelled "No Changes", and valid legs go after it.
 */
using System;
using System.Linq;
using System.IO;
using DalroVio.Extensions;
using DalroVio.Collections.ObjectModel;
namespace DalroVio.Audio.Extensions.GreyBoxes
{
    public class GreyBox
    {
        public Header Header { get; set; }

        public UInt32 FwType { get; set; }

        public Byte[] Series { get; set; }

        public Byte[] Revision { get; set; }

        public UInt32 PellaraGeneratedFlag { get; set; }

        public UInt32 BlankBoxFlag { get; set; }

        public UInt32 DefaultIeqReset { get; set; }

        public Byte[] Description { get; set; }

        public Byte[] GunnessFocusing { get; set; }

        public BoundedFilter BoundedFilter { get; set; }

        public UInt32[] ExtraMemory { get; set; }

        public SimpleObservableCollection<Leg> Legs { get; set; }

        public GreyBox()
        {
            Header = new Header();
            Series = new Byte[Constants.SERIES_SIZE];
            Revision = new Byte[Constants.REVISION_SIZE];
            Description = new Byte[Constants.DESCRIPTION_SIZE];
            GunnessFocusing = new Byte[Constants.GUNNESS_SIZE];
            BoundedFilter = new BoundedFilter();
            ExtraMemory = new UInt32[Constants.EXTRAMEMORY_SIZE];
            Legs = new SimpleObservableCollection<Leg>()
            {
                new Leg(){Id = Constants.LEG_INVALID_ID, Label = "No Changes"}
            };
        }

        public Int32 Parse(Byte[] buffer, Int32 offset = 0)
        {
            Int32 offNext = Header.Parse(buffer, offset);

            // Eight bytes after the header are skipped, matching the two discarded ReadSingle
            // calls; FwType therefore sits at byte 56.
            offNext += sizeof(float) + sizeof(float);

            FwType = BitConverter.ToUInt32(buffer, offset + offNext);
            offNext += sizeof(UInt32);

            Array.Copy(buffer, offset + offNext, Series, 0, Series.Length);
            offNext += Series.Length;
            Array.Copy(buffer, offset + offNext, Revision, 0, Revision.Length);
            offNext += Revision.Length;

            PellaraGeneratedFlag = BitConverter.ToUInt32(buffer, offset + offNext);
            offNext += sizeof(UInt32);

            BlankBoxFlag = BitConverter.ToUInt32(buffer, offset + offNext);
            offNext += sizeof(UInt32);

            DefaultIeqReset = BitConverter.ToUInt32(buffer, offset + offNext);
            offNext += sizeof(UInt32);

            Array.Copy(buffer, offset + offNext, Description, 0, Description.Length);
            offNext += Description.Length;

            // Description ends at byte 96; 16 reserved bytes follow, so GunnessFocusing starts at
            // 112.
            offNext += 4 * 4;

            Array.Copy(buffer, offset + offNext, GunnessFocusing, 0, GunnessFocusing.Length);
            offNext += GunnessFocusing.Length;

            // Another 48 reserved bytes, the reader's 16 + 32, place BoundedFilter at 176; its 80
            // bytes and 256 of extra memory bring the first leg to 512.
            offNext += 4 * 4 + 32;

            offNext += BoundedFilter.Parse(buffer, offset + offNext);

            ExtraMemory = buffer.Aggregate(offset + offNext, sizeof(UInt32) * ExtraMemory.Length, sizeof(UInt32), BitConverter.ToUInt32).ToArray();
            offNext += sizeof(UInt32) * ExtraMemory.Length;

            // Only legs already in Legs with a valid Id are filled, each taking 3152 bytes; this
            // overload adds no legs, so on a new GreyBox holding only the placeholder, parsing
            // ends after ExtraMemory and returns 512.
            foreach (Leg leg in Legs.Where(x => x.Id != Constants.LEG_INVALID_ID))
            {
                offNext += leg.Parse(buffer, offset + offNext);
            }

            return offNext;
        }

        public void Parse(BinaryReader reader)
        {
            Header.Parse(reader);

            reader.ReadSingle();
            reader.ReadSingle();

            FwType = reader.ReadUInt32();

            Series = reader.ReadBytes(Series.Length);
            Revision = reader.ReadBytes(Revision.Length);

            PellaraGeneratedFlag = reader.ReadUInt32();
            BlankBoxFlag = reader.ReadUInt32();
            DefaultIeqReset = reader.ReadUInt32();

            Description = reader.ReadBytes(Description.Length);
            reader.ReadBytes(4 * 4);
            GunnessFocusing = reader.ReadBytes(GunnessFocusing.Length);
            reader.ReadBytes(4 * 4);
            reader.ReadBytes(32);

            BoundedFilter.Parse(reader);

            ExtraMemory =
                reader.ReadBytes(sizeof(UInt32) * ExtraMemory.Length).
                    Aggregate(sizeof(UInt32), BitConverter.ToUInt32).ToArray();

            // Exactly LEGS_NUM slots are consumed; Leg.Parse skips empty slots and only valid legs
            // are appended, so repeated calls keep adding to Legs after the placeholder.
            for (int i = 0; i < Constants.LEGS_NUM; i++)
            {
                Leg leg = new Leg();
                if (leg.Parse(reader))
                    Legs.Add(leg);

            }
        }
    }

    
}
