using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// The descriptor of the frequency A of a dual raised cosine filter.
    /// </summary>
    public sealed class DualRaisedCosineShelfFrequencyAStateDescriptor : FrequencyStateDescriptor
    {
        /// <summary>
        /// Gets the unique instance.
        /// </summary>
        public static DualRaisedCosineShelfFrequencyAStateDescriptor Instance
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
                return "Dual raised-cosine shelf filter frequency A";
            }
        }

        /// <summary>
        /// Gets a short readable description of the descriptor.
        /// </summary>
        public override string Description
        {
            get
            {
                return "Dual raised-cosine shelf filter frequency A";
            }
        }

        #region Private constructor

        private DualRaisedCosineShelfFrequencyAStateDescriptor()
        { /* Definition of a 'static final' type */ }
        #endregion

        #region Static class

        private static class Instancer
        {
            internal static readonly DualRaisedCosineShelfFrequencyAStateDescriptor _Instance = new DualRaisedCosineShelfFrequencyAStateDescriptor();
        }
        #endregion
    }
}
