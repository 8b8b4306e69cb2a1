namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// The descriptor of the idle time.
    /// </summary>
    public sealed class IdleTimeStateDescriptor : DalroVio.Audio.Components.Descriptors.NumericalStateDescriptor
    {
        /// <summary>
        /// Gets the unique instance.
        /// </summary>
        public static IdleTimeStateDescriptor Instance
        {
            // Returns the one shared instance, which is built on first use. Every reference to it
            // points at the same object, so reference equality identifies this descriptor.
            get
            {
                return Instancer._Instance;
            }
        }

        #region Public overridden properties

        /// <summary>
        /// Gets the name of the descriptor.
        /// </summary>
        public override string Name
        {
            get
            {
                // This labels a numerical value. No unit is fixed here.
                return "Idle time";
            }
        }

        /// <summary>
        /// Gets a short readable description of the descriptor.
        /// </summary>
        public override string Description
        {
            get
            {
                // The value is the length of inactivity before idle mode. IdleStateDescriptor
                // labels the flag itself.
                return "The value identifies the time of inactivity that puts the device in idle mode";
            }
        }

        #endregion

        #region Private constructor

        /// <summary>
        /// Private constructor.
        /// </summary>
        private IdleTimeStateDescriptor()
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
            internal static readonly IdleTimeStateDescriptor _Instance = new IdleTimeStateDescriptor();
        }
        #endregion
    }
}
