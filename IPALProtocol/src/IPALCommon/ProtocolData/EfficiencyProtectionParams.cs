/*
 * Holds an enable flag and a float threshold. Clone copies both into a new instance, and the
 * non-generic Clone forwards to it. ToString prints one name-value line for each.
 */
using DalroVio.Interfaces;

namespace IPALCommon.ProtocolData
{
    public class EfficiencyProtectionParams : ICloneable<EfficiencyProtectionParams>, System.ICloneable
    {
        public bool Enable { get; set; }
        public float Threshold { get; set; }

        public override string ToString()
        {
            return
                "" +
                "Enable: " + Enable.ToString() + "\r\n" +
                "Threshold: " + Threshold.ToString() + "\r\n"
                ;
        }

        object System.ICloneable.Clone()
        {
            return Clone();
        }

        public EfficiencyProtectionParams Clone()
        {
            return new EfficiencyProtectionParams() {
                Threshold = this.Threshold,
                Enable = this.Enable
            };
        }
    }
}
