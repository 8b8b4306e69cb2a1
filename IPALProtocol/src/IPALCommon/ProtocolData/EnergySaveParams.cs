/*
 * Holds two ushort values, a threshold and a sleeping time. Clone returns an independent copy, the
 * non-generic Clone goes through it, and ToString prints the threshold first.
 */
using DalroVio.Interfaces;

namespace IPALCommon.ProtocolData
{
    public class EnergySaveParams : ICloneable<EnergySaveParams>, System.ICloneable
    {
        public ushort SleepingTime { get; set; }
        public ushort Threshold { get; set; }

        public override string ToString()
        {
            return
                "" +
                "Threshold: " + Threshold.ToString() + "\r\n" +
                "SleepingTime: " + SleepingTime.ToString() + "\r\n";
        }

        object System.ICloneable.Clone()
        {
            return Clone();
        }

        public EnergySaveParams Clone()
        {
            return new EnergySaveParams() {
                Threshold = this.Threshold,
                SleepingTime = this.SleepingTime
            };
        }
    }
}
