using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// The descriptor of the gain A of a dual raised cosine filter.
    /// </summary>
    public sealed class DualRaisedCosineShelfGainAStateDescriptor : GainStateDescriptor
    {
        /// <summary>
        /// Gets the unique instance.
        /// </summary>
        public static DualRaisedCosineShelfGainAStateDescriptor Instance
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
                return "Dual raised-cosine shelf filter gain A";
            }
        }

        /// <summary>
        /// Gets a short readable description of the descriptor.
        /// </summary>
        public override string Description
        {
            get
            {
                return "Dual raised-cosine shelf filter gain A";
            }
        }

        #region Private constructor

        private DualRaisedCosineShelfGainAStateDescriptor()
        { /* Definition of a 'static final' type */ }
        #endregion

        #region Static class

        private static class Instancer
        {
            internal static readonly DualRaisedCosineShelfGainAStateDescriptor _Instance = new DualRaisedCosineShelfGainAStateDescriptor();
        }
        #endregion
    }
}
