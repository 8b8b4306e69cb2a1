using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Describes a state responsible for the peak limiter hold time value
    /// </summary>
    public sealed class PeakLimiterHoldTimeStateDescriptor : NumericalStateDescriptor
    #region Singleton Instancer
    {

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static PeakLimiterHoldTimeStateDescriptor Instance { get { return Instancer._Instance; } }

        /// <summary>
        /// Private so that only Instance exposes this descriptor.
        /// </summary>
        private PeakLimiterHoldTimeStateDescriptor() { }
        /// <summary>
        /// Created once, on the first read of Instance, by static initialisation of Instancer.
        /// </summary>
        private static class Instancer { internal static readonly PeakLimiterHoldTimeStateDescriptor _Instance = new PeakLimiterHoldTimeStateDescriptor(); }

    #endregion // Singleton Instancer

        /// <inherited />
        public override string Name
        {
            // Numerical hold time; range and units come from NumericalStateDescriptor.
            get { return "Peak limiter hold time"; }
        }

        /// <inherited />
        public override string Description
        {
            get { return "The value represents the hold time of the peak limiter"; }
        }
    }
}
