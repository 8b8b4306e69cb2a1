/*
 * Holds one crossover filter's settings as four value-typed properties. Clone copies each of them
 * into a new instance, so a copy changes independently, and the non-generic Clone forwards to it.
 * Enum.ToString does not guarantee which name it prints for aliased values such as Enabled and
 * Enable.
 */
using DalroVio.Interfaces;

namespace IPALCommon.ProtocolData
{
    [System.Serializable]
    public class CrossOverFilter : ICloneable<CrossOverFilter>, System.ICloneable
    {
        public IPALParameters.CrossOverFilterType Align { get; set; }
        public IPALParameters.EnableDisableType Enabled { get; set; }
        public float Frequency { get; set; }
        public float Slope { get; set; }

        public override string ToString()
        {
            return
                "[CrossOverFilter]\r\n" +
                "Enabled: " + Enabled.ToString() + "\r\n" +
                "Align: " + Align.ToString() + "\r\n" +
                "Slope: " + Slope.ToString() + "\r\n" +
                "Frequency: " + Frequency.ToString() + "\r\n";
        }

        object System.ICloneable.Clone()
        {
            return Clone();
        }

        public CrossOverFilter Clone()
        {
            return new CrossOverFilter()
            {
                Align = this.Align,
                Enabled = this.Enabled,
                Frequency = this.Frequency,
                Slope = this.Slope
            };
        }
    }
}
