namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// The descriptor of the igbt state.
    /// </summary>
    public sealed class IGBTOkStateDescriptor : DalroVio.Audio.Components.Descriptors.BooleanStateDescriptor
    {
        /// <summary>
        /// Gets the unique instance.
        /// </summary>
        public static IGBTOkStateDescriptor Instance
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
                // The base class is named fully, since no using directive brings its namespace in.
                // The value is boolean.
                return "IGBT";
            }
        }

        /// <summary>
        /// Gets a short readable description of the descriptor.
        /// </summary>
        public override string Description
        {
            get
            {
                // The text is constant and does not reflect the IGBT state.
                return "The value identifies the current state of the IGBT";
            }
        }

        #endregion

        #region Private constructor

        /// <summary>
        /// Private constructor.
        /// </summary>
        private IGBTOkStateDescriptor()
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
            internal static readonly IGBTOkStateDescriptor _Instance = new IGBTOkStateDescriptor();
        }
        #endregion
    }
}
