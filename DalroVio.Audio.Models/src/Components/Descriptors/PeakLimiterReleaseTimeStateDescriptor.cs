/*
 * Provides the shared descriptor for the peak limiter release time as a plain numeric state via
 * NumericalStateDescriptor, with only its name and description defined here.
 */
using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Describes a state responsible for the peak limiter release time value
    /// </summary>
    public sealed class PeakLimiterReleaseTimeStateDescriptor : NumericalStateDescriptor
    #region Singleton Instancer
    {

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static PeakLimiterReleaseTimeStateDescriptor Instance { get { return Instancer._Instance; } }

        /// <summary>
        /// Private, so code outside this class cannot make another.
        /// </summary>
        private PeakLimiterReleaseTimeStateDescriptor() { }
        /// <summary>
        /// Created once during runtime type initialization and handed out by Instance.
        /// </summary>
        private static class Instancer { internal static readonly PeakLimiterReleaseTimeStateDescriptor _Instance = new PeakLimiterReleaseTimeStateDescriptor(); }

    #endregion // Singleton Instancer

        /// <inherited />
        public override string Name
        {
            get { return "Peak limiter release time"; }
        }

        /// <inherited />
        public override string Description
        {
            // Fixed text returned on every read.
            get { return "The value represents the release time of the peak limiter"; }
        }
    }
}
