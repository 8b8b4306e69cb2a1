using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// The value tells whether a signal is present on the channel
    /// </summary>
    public sealed class SignalPresenceStateDescriptor : BooleanStateDescriptor
    {
        /// <summary>
        /// Gets the unique instance.
        /// </summary>
        public static SignalPresenceStateDescriptor Instance
        {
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
                return "Signal presence";
            }
        }

        /// <summary>
        /// Gets a short readable description of the descriptor.
        /// </summary>
        public override string Description
        {
            get
            {
                return "The value tells whether a signal is present on the channel";
            }
        }

        #region Private constructor

        /// <summary>
        /// Private constructor.
        /// </summary>
        private SignalPresenceStateDescriptor()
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
            internal static readonly SignalPresenceStateDescriptor _Instance = new SignalPresenceStateDescriptor();
        }
        #endregion
    }
}
