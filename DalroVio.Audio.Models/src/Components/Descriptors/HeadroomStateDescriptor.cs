namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// The descriptor of the headroom.
    /// </summary>
    public sealed class HeadroomStateDescriptor : DalroVio.Audio.Components.Descriptors.NumericalStateDescriptor
    {
        /// <summary>
        /// Gets the unique instance.
        /// </summary>
        public static HeadroomStateDescriptor Instance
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
                // This is a numerical descriptor. The base class is named fully, since no using
                // directive brings its namespace in.
                return "Headroom";
            }
        }

        /// <summary>
        /// Gets a short readable description of the descriptor.
        /// </summary>
        public override string Description
        {
            get
            {
                // The wording calls it a reading, a value reported by the device, not a setting.
                return "The value identifies the current headroom reading";
            }
        }

        #endregion

        #region Private constructor

        /// <summary>
        /// Private constructor.
        /// </summary>
        private HeadroomStateDescriptor()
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
            internal static readonly HeadroomStateDescriptor _Instance = new HeadroomStateDescriptor();
        }
        #endregion
    }
}
