/*
 * Holds the single descriptor for the peak limiter threshold, built on NumericalStateDescriptor
 * like the limiter's time settings, and sets only its name and description.
 */
using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Describes a state responsible for the peak limiter threshold value
    /// </summary>
    public sealed class PeakLimiterThresholdStateDescriptor : NumericalStateDescriptor
    #region Singleton Instancer
    {

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static PeakLimiterThresholdStateDescriptor Instance { get { return Instancer._Instance; } }

        /// <summary>
        /// Private constructor; outside code must go through Instance.
        /// </summary>
        private PeakLimiterThresholdStateDescriptor() { }
        /// <summary>
        /// The runtime initializes this once, so one object serves all callers.
        /// </summary>
        private static class Instancer { internal static readonly PeakLimiterThresholdStateDescriptor _Instance = new PeakLimiterThresholdStateDescriptor(); }

    #endregion // Singleton Instancer

        /// <inherited />
        public override string Name
        {
            get { return "Peak limiter threshold"; }
        }

        /// <inherited />
        public override string Description
        {
            // Constant text, the same on every read.
            get { return "The value represents the threshold of the peak limiter"; }
        }
    }
}
