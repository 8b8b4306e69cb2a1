using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>-
    /// Defines the descriptor for the power limiter mode state for legacy devices.
    /// </summary>
    public sealed class LegacyPowerLimiterModeStateDescriptor : EnumerableStateDescriptor
    {
        /// <summary>
        /// Gets the unique instance.
        /// </summary>
        public static LegacyPowerLimiterModeStateDescriptor Instance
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
                // An enumerable state. The possible power limiter modes are not listed in this
                // class.
                return "Power limiter mode";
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
                return "The value identifies the current power limiter mode";
            }
        }

        #region Private constructor

        /// <summary>
        /// Private constructor.
        /// </summary>
        private LegacyPowerLimiterModeStateDescriptor()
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
            internal static readonly LegacyPowerLimiterModeStateDescriptor _Instance = new LegacyPowerLimiterModeStateDescriptor();
        }
        #endregion
    }
}
