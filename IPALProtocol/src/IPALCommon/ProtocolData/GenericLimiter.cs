/*
 * Holds six limiter settings in the order of the IPALParameters.Limiter codes 0xC0 to 0xC5, with
 * GainFactor in the Gain slot. The copy constructor copies each field and Clone builds on it, so a
 * clone is fully independent because every field is a value type. The parameterless constructor
 * leaves everything at zero, which makes Enabled read as Disabled.
 */
using DalroVio.Interfaces;

namespace IPALCommon.ProtocolData
{
    [System.Serializable]
    public class GenericLimiter : ICloneable<GenericLimiter>, System.ICloneable
    {
        public ushort AttackTime { get; set; }
        public ushort DecayTime { get; set; }
        public IPALParameters.EnableDisableType Enabled { get; set; }
        public ushort GainFactor { get; set; }
        public ushort Spare { get; set; }
        /// <summary>
        /// Signed, unlike the other numeric settings, so the threshold can be negative.
        /// </summary>
        public short Threshold { get; set; }

        public GenericLimiter(GenericLimiter other)
        {
            Enabled = other.Enabled;
            Threshold = other.Threshold;
            Spare = other.Spare;
            GainFactor = other.GainFactor;
            AttackTime = other.AttackTime;
            DecayTime = other.DecayTime;
        }

        public GenericLimiter()
        {
        }

        public override string ToString()
        {
            return
                "[GenericLimiter]\r\n" +
                "Enabled: " + Enabled.ToString() + "\r\n" +
                "Threshold: " + Threshold.ToString() + "\r\n" +
                "Spare: " + Spare.ToString() + "\r\n" +
                "GainFactor: " + GainFactor.ToString() + "\r\n" +
                "AttackTime: " + AttackTime.ToString() + "\r\n" +
                "DecayTime: " + DecayTime.ToString() + "\r\n";
        }

        object System.ICloneable.Clone()
        {
            return Clone();
        }

        public GenericLimiter Clone()
        {
            return new GenericLimiter(this);
        }
    }
}
