using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>-
    /// Defines a custom FIR filter sample rate descriptor for legacy devices.
    /// </summary>
    public sealed class LegacyCustomFIRSampleRateStateDescriptor : EnumerableStateDescriptor
    {
        /// <summary>
        /// Gets the unique instance.
        /// </summary>
        public static LegacyCustomFIRSampleRateStateDescriptor Instance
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
                // The rate is an enumerable choice, not a free number.
                return "Custom FIR filter legacy sample rate";
            }
        }

        /// <summary>
        /// Gets a short readable description of the descriptor.
        /// </summary>
        public override string Description
        {
            get
            {
                // It describes the rate of the taps that LegacyCustomFIRTapsStateDescriptor
                // labels, so the two belong together.
                return "The sample rate of the custom FIR filter taps";
            }
        }

        #region Private constructor

        /// <summary>
        /// Private constructor.
        /// </summary>
        private LegacyCustomFIRSampleRateStateDescriptor()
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
            internal static readonly LegacyCustomFIRSampleRateStateDescriptor _Instance = new LegacyCustomFIRSampleRateStateDescriptor();
        }
        #endregion
    }
}
