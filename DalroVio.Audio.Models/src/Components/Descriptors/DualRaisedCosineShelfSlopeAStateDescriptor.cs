using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// The descriptor of the slope A of a dual raised cosine filter.
    /// </summary>
    public sealed class DualRaisedCosineShelfSlopeAStateDescriptor : SlopeStateDescriptor
    {
        /// <summary>
        /// Gets the unique instance.
        /// </summary>
        public static DualRaisedCosineShelfSlopeAStateDescriptor Instance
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
                return "Dual raised-cosine shelf filter slope A";
            }
        }

        /// <summary>
        /// Gets a short readable description of the descriptor.
        /// </summary>
        public override string Description
        {
            get
            {
                return "Dual raised-cosine shelf filter slope A";
            }
        }

        #region Private constructor

        /// <summary>
        /// The constructor is private, so Instancer holds the only instance that can exist.
        /// </summary>
        private DualRaisedCosineShelfSlopeAStateDescriptor()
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
            internal static readonly DualRaisedCosineShelfSlopeAStateDescriptor _Instance = new DualRaisedCosineShelfSlopeAStateDescriptor();
        }
        #endregion
    }
}
