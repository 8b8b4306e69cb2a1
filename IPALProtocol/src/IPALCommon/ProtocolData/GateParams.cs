/*
 * Holds attenuation and threshold as bytes and hold time as a ushort. Clone copies all three into
 * a new instance, the non-generic Clone forwards to it, and ToString lists hold time, then
 * threshold, then attenuation.
 */
using DalroVio.Interfaces;

namespace IPALCommon.ProtocolData
{
    public class GateParams : ICloneable<GateParams>, System.ICloneable
    {
        public byte Attenuation { get; set; }
        public ushort HoldTime { get; set; }
        public byte Threshold { get; set; }

        public override string ToString()
        {
            return
                "" +
                "HoldTime: " + HoldTime.ToString() + "\r\n" +
                "Threshold: " + Threshold.ToString() + "\r\n" +
                "Attenuation: " + Attenuation.ToString() + "\r\n";
        }

        object System.ICloneable.Clone()
        {
            return Clone();
        }

        public GateParams Clone()
        {
            return new GateParams() {
                Attenuation = this.Attenuation,
                Threshold = this.Threshold,
                HoldTime = this.HoldTime
            };
        }
    }
}
