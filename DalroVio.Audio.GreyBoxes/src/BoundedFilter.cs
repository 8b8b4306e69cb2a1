/*
 * Reads five consecutive sub-records as one 80-byte block: a 40-byte GenericFilter, then a
 * Boundary and a Variable for the high-pass side, then the same pair for the low-pass side (12 + 8
 * bytes per pair). The byte-array overload moves a relative offset forward by the size each part
 * returns. The reader overload relies on each part consuming exactly its own bytes in the same
 * order.
 */
using System.IO;

namespace DalroVio.Audio.GreyBoxes
{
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
            HpfBoundary = new Boundary(0, XoverFilterType.Bessel, 0);
            HpfVariable = new Variable(XoverFilterType.Bessel, 0);
            LpfBoundary = new Boundary(0, XoverFilterType.Bessel, 0);
            LpfVariable = new Variable(XoverFilterType.Bessel, 0);
        }

        public int Parse(byte[] buffer, int offset)
        {
            int off = Filter.Parse(buffer, offset);
            // The properties are typed Boundary and Variable, so these calls run those classes'
            // own Parse methods. A BoundaryAllowable assigned here would still be read as a
            // 12-byte Boundary.
            off += HpfBoundary.Parse(buffer, offset + off);
            off += HpfVariable.Parse(buffer, offset + off);
            off += LpfBoundary.Parse(buffer, offset + off);
            off += LpfVariable.Parse(buffer, offset + off);

            return off;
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
