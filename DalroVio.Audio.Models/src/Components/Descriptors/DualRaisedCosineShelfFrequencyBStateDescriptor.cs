using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// The descriptor of the frequency B of a dual raised cosine filter.
    /// </summary>
    public sealed class DualRaisedCosineShelfFrequencyBStateDescriptor : FrequencyStateDescriptor
    {
        /// <summary>
        /// Gets the unique instance.
        /// </summary>
        public static DualRaisedCosineShelfFrequencyBStateDescriptor Instance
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
                return "Dual raised-cosine shelf filter frequency B";
            }
        }

        /// <summary>
        /// Gets a short readable description of the descriptor.
        /// </summary>
        public override string Description
        {
            get
            {
                return "Dual raised-cosine shelf filter frequency B";
            }
        }

        #region Private constructor

        private DualRaisedCosineShelfFrequencyBStateDescriptor()
        { /* Definition of a 'static final' type */ }
        #endregion

        #region Static class

        private static class Instancer
        {
            internal static readonly DualRaisedCosineShelfFrequencyBStateDescriptor _Instance = new DualRaisedCosineShelfFrequencyBStateDescriptor();
        }
        #endregion
    }
}
