using DalroVio.Entities.Components;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// The descriptor of the channel lock code.
    /// </summary>
    public sealed class ChannelLockCodeStateDescriptor : StateDescriptor
    {
        /// <summary>
        /// Gets the unique instance.
        /// </summary>
        public static ChannelLockCodeStateDescriptor Instance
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
                return "Channel lock code";
            }
        }

        /// <summary>
        /// Gets a short readable description of the descriptor.
        /// </summary>
        public override string Description
        {
            get
            {
                return "The value identifies the current channel lock code";
            }
        }

        #region Private constructor

        /// <summary>
        /// Private constructor.
        /// </summary>
        private ChannelLockCodeStateDescriptor()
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
            internal static readonly ChannelLockCodeStateDescriptor _Instance = new ChannelLockCodeStateDescriptor();
        }
        #endregion
    }
}
