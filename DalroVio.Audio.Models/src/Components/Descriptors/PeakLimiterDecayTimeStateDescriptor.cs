using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Describes a state responsible for the peak limiter decay time value
    /// </summary>
    public sealed class PeakLimiterDecayTimeStateDescriptor : NumericalStateDescriptor
    #region Singleton Instancer
    {

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static PeakLimiterDecayTimeStateDescriptor Instance { get { return Instancer._Instance; } }

        /// <summary>
        /// Private so Instance holds the only object of this type.
        /// </summary>
        private PeakLimiterDecayTimeStateDescriptor() { }
        /// <summary>
        /// The nested holder delays creation and runs it once, so every caller shares the same
        /// object.
        /// </summary>
        private static class Instancer { internal static readonly PeakLimiterDecayTimeStateDescriptor _Instance = new PeakLimiterDecayTimeStateDescriptor(); }

    #endregion // Singleton Instancer

        /// <inherited />
        public override string Name
        {
            // Numerical decay time; the base type decides how values are handled.
            get { return "Peak limiter decay time"; }
        }

        /// <inherited />
        public override string Description
        {
            get { return "The value represents the decay time of the peak limiter"; }
        }
    }
}
