namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>-
    /// The descriptor of the <see cref="DalroVio.Audio.Models.Components.KdspAES3Component"/> gain.
    /// </summary>
    public sealed class KdspAES3GainStateDescriptor : AES3GainStateDescriptor
    {
        /// <summary>
        /// Gets the unique instance.
        /// </summary>
        public static KdspAES3GainStateDescriptor Instance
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
                // This derives from AES3GainStateDescriptor and differs from the KAESOP gain only
                // in its text.
                return "KDSP AES3 gain";
            }
        }

        /// <summary>
        /// Gets a short readable description of the descriptor.
        /// </summary>
        public override string Description
        {
            get
            {
                // The text is constant. The KAESOP counterpart mirrors it, so keep the two in
                // step.
                return "KDSP AES3 gain value";
            }
        }

        #endregion

        #region Private constructor

        /// <summary>
        /// Private constructor.
        /// </summary>
        private KdspAES3GainStateDescriptor()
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
            internal static readonly KdspAES3GainStateDescriptor _Instance = new KdspAES3GainStateDescriptor();
        }
        #endregion
    }
}
