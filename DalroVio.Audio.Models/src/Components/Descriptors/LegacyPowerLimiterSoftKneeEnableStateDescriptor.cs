using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>-
    /// Defines the descriptor for the power limiter soft-knee enable for legacy devices.
    /// </summary>
    public sealed class LegacyPowerLimiterSoftKneeEnableStateDescriptor : BooleanStateDescriptor
    {
        /// <summary>
        /// Gets the unique instance.
        /// </summary>
        public static LegacyPowerLimiterSoftKneeEnableStateDescriptor Instance
        {
            // Returns the one shared instance, which is built on first use. Every reference to it
            // points at the same object, so reference equality identifies this descriptor.
            get
            {
                return Instancer._Instance;
            }
        }

        /// <summary>
        /// Gets the name of the descriptor.
        /// </summary>
        public override string Name
        {
            get
            {
                // A boolean value: whether the soft knee is on.
                return "Power limiter soft-knee enable";
            }
        }

        /// <summary>
        /// Gets a short readable description of the descriptor.
        /// </summary>
        public override string Description
        {
            get
            {
                // The text does not mention "legacy". Only the type marks this as the legacy
                // variant.
                return "The value represents the enabling state of the power limiter soft-knee";
            }
        }

        #region Private constructor

        /// <summary>
        /// Private constructor.
        /// </summary>
        private LegacyPowerLimiterSoftKneeEnableStateDescriptor()
        { /* Definition of a 'static final' type */ }
        #endregion

        #region Static class

        /// <summary>
        /// The instancer of the singleton.
        /// </summary>
        private static class Instancer
        {
            /// <summary>
            /// The instance of the singleton.
            /// </summary>
            internal static readonly LegacyPowerLimiterSoftKneeEnableStateDescriptor _Instance = new LegacyPowerLimiterSoftKneeEnableStateDescriptor();
        }
        #endregion
    }
}
