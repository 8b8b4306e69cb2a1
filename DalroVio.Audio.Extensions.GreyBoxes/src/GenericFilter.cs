/*
 * Parses crossover filter settings: GenericFilter holds an enable flag and high- and low-pass
 * BoundaryAllowable entries (40 bytes), and BoundedFilter appends a Boundary and a Variable for
 * each side (80 bytes in all). Each nested object is filled in place and returns its size, which
 * the array overload adds to a running offset so the next field starts right after it.
 */
using System;
using System.IO;
namespace DalroVio.Audio.Extensions.GreyBoxes
{
    public class GenericFilter
    {
        public Boolean Enable { get; set; }

        public BoundaryAllowable Hpf { get; set; }

        public BoundaryAllowable Lpf { get; set; }

        public GenericFilter()
        {
            Enable = false;
            Hpf = new BoundaryAllowable(false, 0, XoverFilterType.Bessel, 0);
            Lpf = new BoundaryAllowable(false, 0, XoverFilterType.Bessel, 0);
        }

        public Int32 Parse(Byte[] buffer, Int32 offset)
        {
            Int32 offNext = 8;

            Enable = BitConverter.ToSingle(buffer, offset + 4) == 1 ? true : false;

            // Hpf is typed BoundaryAllowable, and because Parse is hidden with new rather than
            // overridden, the 16-byte BoundaryAllowable version runs here.
            offNext += Hpf.Parse(buffer, offset + offNext);

            offNext += Lpf.Parse(buffer, offset + offNext);

            return offNext;
        }

        public void Parse(BinaryReader reader)
        {
            reader.ReadSingle();

            Enable = reader.ReadSingle() == 1 ? true : false;

            Hpf.Parse(reader);
            Lpf.Parse(reader);
        }
    }

    public class BoundedFilter
    {
        public GenericFilter Filter { get; set; }

        public Boundary HpfBoundary { get; set; }

        public Variable HpfVariable { get; set; }

        public Boundary LpfBoundary { get; set; }

        public Variable LpfVariable { get; set; }

        public BoundedFilter()
        {
            Filter = new GenericFilter();
            HpfBoundary = new Boundary();
            HpfVariable = new Variable();
            LpfBoundary = new Boundary();
            LpfVariable = new Variable();
        }

        public Int32 Parse(Byte[] buffer, Int32 offset)
        {
            Int32 offNext = Filter.Parse(buffer, offset);
            // HpfBoundary is typed Boundary, so its 12-byte Parse runs; trace 40 + 12 + 8 + 12 + 8
            // = 80.
            offNext += HpfBoundary.Parse(buffer, offset + offNext);
            offNext += HpfVariable.Parse(buffer, offset + offNext);
            offNext += LpfBoundary.Parse(buffer, offset + offNext);
            offNext += LpfVariable.Parse(buffer, offset + offNext);

            return offNext;
        }

        public void Parse(BinaryReader reader)
        {
            Filter.Parse(reader);

            HpfBoundary.Parse(reader);
            HpfVariable.Parse(reader);

            LpfBoundary.Parse(reader);
            LpfVariable.Parse(reader);
        }
    }
}
