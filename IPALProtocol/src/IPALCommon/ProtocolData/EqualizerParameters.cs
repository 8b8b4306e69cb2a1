/*
 * Groups two crossover filters and sixteen parametric filters with a Tag and a Version. Both
 * constructors fill every array slot, so a new instance holds no null filters. The copy
 * constructor and Clone make a deep copy by cloning each filter. The arrays cannot be replaced
 * from outside, but their elements can be changed in place.
 */
using DalroVio.Interfaces;

namespace IPALCommon.ProtocolData
{
    [System.Serializable]
    public class EqualizerParameters : ICloneable<EqualizerParameters>, System.ICloneable
    {
        public CrossOverFilter[] CrossOverFilters { get; private set; }
        public ParametricFilter[] ParametricFilters { get; private set; }
        public ushort Tag { get; set; }
        public ushort Version { get; set; }
        
        /// <summary>
        /// Reads exactly two crossover entries and sixteen parametric entries from other. A shorter
        /// array throws, and a null entry fails at its Clone call.
        /// </summary>
        public EqualizerParameters(EqualizerParameters other)
        {
            Tag = other.Tag;
            Version = other.Version;

            CrossOverFilters = new CrossOverFilter[2];
            for (int i = 0; i < CrossOverFilters.Length; i++)
            {
                CrossOverFilters[i] = other.CrossOverFilters[i].Clone();
            }

            ParametricFilters = new ParametricFilter[16];
            for (int i = 0; i < ParametricFilters.Length; i++)
            {
                ParametricFilters[i] = other.ParametricFilters[i].Clone();
            }
        }

        public EqualizerParameters()
        {
            CrossOverFilters = new CrossOverFilter[2];
            for (int i = 0; i < CrossOverFilters.Length; i++)
            {
                CrossOverFilters[i] = new CrossOverFilter();
            }

            ParametricFilters = new ParametricFilter[16];
            for (int i = 0; i < ParametricFilters.Length; i++)
            {
                ParametricFilters[i] = new ParametricFilter();
            }
        }

        public override string ToString()
        {
            string sReturn = "[EqualizerParameters]\r\n";
            // X4 prints four uppercase hex digits, so a Tag of 0x1A shows as 001A.
            sReturn += "Tag: " + Tag.ToString("X4") + "\r\n";
            sReturn += "Version: " + Version.ToString("X4") + "\r\n";

            for (int i = 0; i < CrossOverFilters.Length; i++)
            {
                // The ?. keeps a null slot from throwing; such a slot prints only its prefix, such
                // as "[C1]-".
                sReturn += "[C" + i.ToString() + "]-" + CrossOverFilters[i]?.ToString();
            }
            for (int i = 0; i < ParametricFilters.Length; i++)
            {
                sReturn += "[P" + i.ToString() + "]-" + ParametricFilters[i]?.ToString();
            }

            return sReturn;
        }

        object System.ICloneable.Clone()
        {
            return Clone();
        }

        public EqualizerParameters Clone()
        {
            return new EqualizerParameters(this);
        }
    }
}
