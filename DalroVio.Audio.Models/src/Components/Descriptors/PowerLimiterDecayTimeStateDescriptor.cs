using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Describes a state responsible for the power limiter decay time value
    /// </summary>
    public sealed class PowerLimiterDecayTimeStateDescriptor : NumericalStateDescriptor
    #region Singleton Instancer
    {

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static PowerLimiterDecayTimeStateDescriptor Instance { get { return Instancer._Instance; } }

        /// <summary>
        /// Private so Instance is the only object of this type.
        /// </summary>
        private PowerLimiterDecayTimeStateDescriptor() { }
        /// <summary>
        /// Once-only lazy initialisation through the nested class's static field.
        /// </summary>
        private static class Instancer { internal static readonly PowerLimiterDecayTimeStateDescriptor _Instance = new PowerLimiterDecayTimeStateDescriptor(); }

    #endregion // Singleton Instancer

        /// <inherited />
        public override string Name
        {
            // Numerical decay time; value handling comes from NumericalStateDescriptor.
            get { return "Power limiter decay time"; }
        }

        /// <inherited />
        public override string Description
        {
            get { return "The value represents the decay time of the power limiter"; }
        }
    }
}
