using System;

namespace DalroVio.Audio.Windows.Speakers
{
    /// <summary>
    /// A power setting a speaker can be driven at: a transformer tap or the bypass. Two taps are
    /// equal when they are of the same kind with the same power.
    /// </summary>
    [Serializable]
    public abstract class BaseTransformerPowerTap : IEquatable<BaseTransformerPowerTap>
    {
        /// <summary>
        /// Power in Watt
        /// </summary>
        public double Power { get; private set; }

        protected BaseTransformerPowerTap(double power)
        {
            Power = power;
        }

        public virtual bool Equals(BaseTransformerPowerTap other)
        {
            if (ReferenceEquals(other, null))
                return false;
            if (ReferenceEquals(this, other))
                return true;
            return other.GetType() == GetType() && other.Power.Equals(Power);
        }

        public override bool Equals(object obj) => Equals(obj as BaseTransformerPowerTap);

        public override int GetHashCode() => Power.GetHashCode();

        public override string ToString() => Power + " W";
    }
}
