using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// The descriptor of the slope B of a dual raised cosine filter.
    /// </summary>
    public sealed class DualRaisedCosineShelfSlopeBStateDescriptor : SlopeStateDescriptor
    {
        /// <summary>
        /// Gets the unique instance.
        /// </summary>
        public static DualRaisedCosineShelfSlopeBStateDescriptor Instance
        {
            // Returns the one shared instance, which is built on first use. Callers can therefore
            // compare descriptors by reference.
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
                // Name and Description hold the same text. Changing one does not change the other.
                return "Dual raised-cosine shelf filter slope B";
            }
        }

        /// <summary>
        /// Gets a short readable description of the descriptor.
        /// </summary>
        public override string Description
        {
            get
            {
                return "Dual raised-cosine shelf filter slope B";
            }
        }

        #region Private constructor

        /// <summary>
        /// The constructor is private, so Instancer holds the only instance that can exist.
        /// </summary>
        private DualRaisedCosineShelfSlopeBStateDescriptor()
        { /* Definition of a 'static final' type */ }
        #endregion

        #region Static class

        /// <summary>
        /// The nested class delays building the instance until Instance is first read. The runtime
        /// runs its static initializer once, even when several threads read Instance at the same
        /// time.
        /// </summary>
        private static class Instancer
        {
            internal static readonly DualRaisedCosineShelfSlopeBStateDescriptor _Instance = new DualRaisedCosineShelfSlopeBStateDescriptor();
        }
        #endregion
    }
}
