using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// Describes a state responsible for the power limiter soft knee enable value
    /// </summary>
    public sealed class PowerLimiterSoftKneeEnableStateDescriptor : BooleanStateDescriptor
    #region Singleton Instancer
    {

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static PowerLimiterSoftKneeEnableStateDescriptor Instance { get { return Instancer._Instance; } }

        /// <summary>
        /// Private so only Instance exposes this soft-knee flag.
        /// </summary>
        private PowerLimiterSoftKneeEnableStateDescriptor() { }
        /// <summary>
        /// The nested class delays construction until first access and runs it once, even across
        /// threads.
        /// </summary>
        private static class Instancer { internal static readonly PowerLimiterSoftKneeEnableStateDescriptor _Instance = new PowerLimiterSoftKneeEnableStateDescriptor(); }

    #endregion // Singleton Instancer

        /// <inherited />
        public override string Name
        {
            // Boolean for the soft knee alone, independent of the limiter's own enable flag.
            get { return "Power limiter soft-knee enable"; }
        }

        /// <inherited />
        public override string Description
        {
            get { return "The value represents the enabling state of the power limiter soft-knee"; }
        }
    }
}
