using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// The descriptor of the need of an ANALOG backup for the KDSP module.
    /// </summary>
    public sealed class KDSPNeedsBackupStateDescriptor : BooleanStateDescriptor
    {
        /// <summary>
        /// Gets the unique instance.
        /// </summary>
        public static KDSPNeedsBackupStateDescriptor Instance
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
                // A boolean value: true means the module needs an analog backup signal.
                return "KDSP analogical backup signal need";
            }
        }

        /// <summary>
        /// Gets a short readable description of the descriptor.
        /// </summary>
        public override string Description
        {
            get
            {
                // The text says the need comes from finding no digital signal. The KAESOP
                // counterpart mirrors this text.
                return "This value identifies if the KDSP needs an analogical backup signal, since no digital one was found";
            }
        }

        #region Private constructor

        /// <summary>
        /// Private constructor.
        /// </summary>
        private KDSPNeedsBackupStateDescriptor()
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
            internal static readonly KDSPNeedsBackupStateDescriptor _Instance = new KDSPNeedsBackupStateDescriptor();
        }
        #endregion
    }
}
