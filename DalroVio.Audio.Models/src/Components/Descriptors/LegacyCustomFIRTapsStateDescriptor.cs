using DalroVio.Entities.Components;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>-
    /// Defines a generic custom FIR filter taps descriptor for legacy devices.
    /// </summary>
    public sealed class LegacyCustomFIRTapsStateDescriptor : StateDescriptor
    {
        /// <summary>
        /// Gets the unique instance.
        /// </summary>
        public static LegacyCustomFIRTapsStateDescriptor Instance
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
                // This derives straight from StateDescriptor, so this class puts no shape or
                // length on the tap data.
                return "Custom FIR filter taps";
            }
        }

        /// <summary>
        /// Gets a short readable description of the descriptor.
        /// </summary>
        public override string Description
        {
            get
            {
                // Name and Description hold the same text, and neither mentions "legacy".
                return "Custom FIR filter taps";
            }
        }

        #region Private constructor

        /// <summary>
        /// Private constructor.
        /// </summary>
        private LegacyCustomFIRTapsStateDescriptor()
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
            internal static readonly LegacyCustomFIRTapsStateDescriptor _Instance = new LegacyCustomFIRTapsStateDescriptor();
        }
        #endregion
    }
}
