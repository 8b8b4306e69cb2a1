using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// The descriptor of the main delay.
    /// </summary>
    public sealed class MainDelayStateDescriptor : DelayStateDescriptor
    {
        /// <summary>
        /// Gets the unique instance.
        /// </summary>
        public static MainDelayStateDescriptor Instance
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
                // This is a delay descriptor. Its text separates it from the global and input
                // equalizer delays.
                return "Main delay";
            }
        }

        /// <summary>
        /// Gets a short readable description of the descriptor.
        /// </summary>
        public override string Description
        {
            get
            {
                // The text is constant and does not depend on the current delay value.
                return "The value represents the main delay in the audio processing";
            }
        }

        #region Private constructor

        /// <summary>
        /// Private constructor.
        /// </summary>
        private MainDelayStateDescriptor()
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
            internal static readonly MainDelayStateDescriptor _Instance = new MainDelayStateDescriptor();
        }
        #endregion
    }
}
