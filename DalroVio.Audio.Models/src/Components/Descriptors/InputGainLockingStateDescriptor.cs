namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// The descriptor of the locking of the input gain.
    /// </summary>
    public sealed class InputGainLockingStateDescriptor : LockingStateDescriptor
    {
        /// <summary>
        /// Gets the unique instance.
        /// </summary>
        public static InputGainLockingStateDescriptor Instance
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
                // Only Name is overridden. The inherited Description lowercases it, giving
                // "Locking mode of the input gain". Changing this text also changes that
                // Description.
                return "Input gain";
            }
        }

        #endregion

        #region Private constructor

        /// <summary>
        /// Private constructor.
        /// </summary>
        private InputGainLockingStateDescriptor()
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
            internal static readonly InputGainLockingStateDescriptor _Instance = new InputGainLockingStateDescriptor();
        }
        #endregion
    }
}
