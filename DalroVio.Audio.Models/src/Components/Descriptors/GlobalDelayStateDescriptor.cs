using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// The descriptor of the global delay of a channel.
    /// </summary>
    public class GlobalDelayStateDescriptor : DelayStateDescriptor
    {
        /// <summary>
        /// Gets the unique instance.
        /// </summary>
        public static GlobalDelayStateDescriptor Instance
        {
            // Returns the one shared instance, which is built on first use. The class is not
            // sealed, but its only constructor is private, so only nested types could derive from
            // it.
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
                // This is a delay descriptor. Its text separates it from the main and input
                // equalizer delays.
                return "Global delay";
            }
        }

        /// <summary>
        /// Gets a short readable description of the descriptor.
        /// </summary>
        public override string Description
        {
            get
            {
                // Description names a channel, while Name does not.
                return "The global delay of a channel";
            }
        }

        #region Private constructor

        /// <summary>
        /// Private constructor.
        /// </summary>
        private GlobalDelayStateDescriptor()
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
            internal static readonly GlobalDelayStateDescriptor _Instance = new GlobalDelayStateDescriptor();
        }
        #endregion
    }
}
