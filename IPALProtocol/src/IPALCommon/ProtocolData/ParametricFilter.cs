/*
 * Holds one parametric filter: an enable flag, a ParametricFilterType and five floats whose names
 * each give two readings, such as FrequencyOrA1. Nothing here picks a reading; the class only
 * stores, prints and copies the values. Clone copies all seven properties into a new instance, and
 * the non-generic Clone forwards to it.
 */
using DalroVio.Interfaces;

namespace IPALCommon.ProtocolData
{
    [System.Serializable]
    public class ParametricFilter : ICloneable<ParametricFilter>, System.ICloneable
    {
        public IPALParameters.EnableDisableType Enabled { get; set; }
        public float FrequencyOrA1 { get; set; }
        public float GainOrB0 { get; set; }
        public float QOrA2 { get; set; }
        public float SlopeOrB1 { get; set; }
        public float SpareOrB2 { get; set; }
        /// <summary>
        /// Stored as a ushort enum, but the cast helpers carry only its low byte. That byte covers
        /// every named member, the highest being CO16 = 0x18.
        /// </summary>
        public IPALParameters.ParametricFilterType Type { get; set; }

        public override string ToString()
        {
            return
                "[ParametricFilter]\r\n" +
                "Enabled: " + Enabled.ToString() + "\r\n" +
                "Type: " + Type.ToString() + "\r\n" +
                "FrequencyOrA1: " + FrequencyOrA1.ToString() + "\r\n" +
                "QOrA2: " + QOrA2.ToString() + "\r\n" +
                "GainOrB0: " + GainOrB0.ToString() + "\r\n" +
                "SlopeOrB1: " + SlopeOrB1.ToString() + "\r\n" +
                "SpareOrB2: " + SpareOrB2.ToString() + "\r\n";
        }

        object System.ICloneable.Clone()
        {
            return Clone();
        }

        public ParametricFilter Clone()
        {
            return new ParametricFilter()
            {
                Enabled = this.Enabled,
                Type = this.Type,
                FrequencyOrA1 = this.FrequencyOrA1,
                GainOrB0 = this.GainOrB0,
                QOrA2 = this.QOrA2,
                SlopeOrB1 = this.SlopeOrB1,
                SpareOrB2 = this.SpareOrB2
            };
        }
    }
}
