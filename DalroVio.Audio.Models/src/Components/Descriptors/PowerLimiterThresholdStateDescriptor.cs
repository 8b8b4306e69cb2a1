/*
 * Holds the shared descriptor for the power limiter threshold, built on NumericalStateDescriptor
 * like the peak limiter threshold, and sets only a name and description.
 */
using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Describes a state responsible for the power limiter threshold value
    /// </summary>
    public sealed class PowerLimiterThresholdStateDescriptor : NumericalStateDescriptor
    #region Singleton Instancer
    {

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static PowerLimiterThresholdStateDescriptor Instance { get { return Instancer._Instance; } }

        /// <summary>
        /// Private constructor keeps outside code from making another instance.
        /// </summary>
        private PowerLimiterThresholdStateDescriptor() { }
        /// <summary>
        /// Initialized once during runtime type initialization and returned by Instance.
        /// </summary>
        private static class Instancer { internal static readonly PowerLimiterThresholdStateDescriptor _Instance = new PowerLimiterThresholdStateDescriptor(); }

    #endregion // Singleton Instancer

        /// <inherited />
        public override string Name
        {
            get { return "Power limiter threshold"; }
        }

        /// <inherited />
        public override string Description
        {
            // Constant text returned on every read.
            get { return "The value represents the threshold of the power limiter"; }
        }
    }
}
