/*
 * Offers the single descriptor for the peak limiter on/off value as a boolean state through
 * BooleanStateDescriptor; the limiter's times and threshold use NumericalStateDescriptor instead.
 */
using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Describes a state responsible for the peak limiter enable value
    /// </summary>
    public sealed class PeakLimiterEnableStateDescriptor : BooleanStateDescriptor
    #region Singleton Instancer
    {

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static PeakLimiterEnableStateDescriptor Instance { get { return Instancer._Instance; } }

        /// <summary>
        /// Private constructor; Instance is the only access path.
        /// </summary>
        private PeakLimiterEnableStateDescriptor() { }
        /// <summary>
        /// The runtime runs this initializer once, so every caller shares one object.
        /// </summary>
        private static class Instancer { internal static readonly PeakLimiterEnableStateDescriptor _Instance = new PeakLimiterEnableStateDescriptor(); }

    #endregion // Singleton Instancer

        /// <inherited />
        public override string Name
        {
            get { return "Peak limiter enable"; }
        }

        /// <inherited />
        public override string Description
        {
            // Constant text.
            get { return "The value represents the enabling state of the peak limiter"; }
        }
    }
}
