using System;
using DalroVio.Audio.Windows.Enums;
using DalroVio.Audio.Entities.RoutingLayout.Enums;

namespace DalroVio.Audio.Windows.Speakers
{
    /// <summary>
    /// A transformer tap: a power at one line voltage (100, 70 or 25 V).
    /// </summary>
    [Serializable]
    public class TransformerPowerTap : BaseTransformerPowerTap
    {
        public RatedPowerTapsVoltage Voltage { get; private set; }

        public TransformerPowerTap(double power, RatedPowerTapsVoltage voltage)
            : base(power)
        {
            Voltage = voltage;
        }

        public override bool Equals(BaseTransformerPowerTap other)
        {
            return base.Equals(other) && ((TransformerPowerTap)other).Voltage == Voltage;
        }

        public override int GetHashCode() => (Power.GetHashCode() * 397) ^ (int)Voltage;

        /// <summary>
        /// e.g. "30 W @ 100 V": the voltage follows the last '@'.
        /// </summary>
        public override string ToString() => Power + " W @ " + (int)Voltage + " V";
    }
}
