namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// The descriptor of the no link behaviour state for the KAESOP.
    /// </summary>
    public sealed class KaesopAES3NoLinkBehaviourStateDescriptor : DalroVio.Audio.Components.Descriptors.EnumerableStateDescriptor
    {
        /// <summary>
        /// Gets the unique instance.
        /// </summary>
        public static KaesopAES3NoLinkBehaviourStateDescriptor Instance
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
                // The enumerable base is named fully, since no using directive brings its
                // namespace in.
                return "KAESOP AES3 no link behaviour";
            }
        }

        /// <summary>
        /// Gets a short readable description of the descriptor.
        /// </summary>
        public override string Description
        {
            get
            {
                // The value picks what the device does when no AES3 data arrives. The options are
                // not defined in this class.
                return "The value identifies the current behaviour of the device if no AES3 data is received";
            }
        }

        #endregion

        #region Private constructor

        /// <summary>
        /// Private constructor.
        /// </summary>
        private KaesopAES3NoLinkBehaviourStateDescriptor()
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
            internal static readonly KaesopAES3NoLinkBehaviourStateDescriptor _Instance = new KaesopAES3NoLinkBehaviourStateDescriptor();
        }
        #endregion
    }
}
