using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    /// <summary>
    /// The descriptor of the enable state of a dual raised cosine filter.
    /// </summary>
    public sealed class DualRaisedCosineShelfEnableStateDescriptor : BooleanStateDescriptor
    {
        /// <summary>
        /// Gets the unique instance.
        /// </summary>
        public static DualRaisedCosineShelfEnableStateDescriptor Instance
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
                return "Dual raised-cosine shelf filter enable";
            }
        }

        /// <summary>
        /// Gets a short readable description of the descriptor.
        /// </summary>
        public override string Description
        {
            get
            {
                return "Dual raised-cosine shelf filter enable";
            }
        }

        #region Private constructor

        private DualRaisedCosineShelfEnableStateDescriptor()
        { /* Definition of a 'static final' type */ }
        #endregion

        #region Static class

        private static class Instancer
        {
            internal static readonly DualRaisedCosineShelfEnableStateDescriptor _Instance = new DualRaisedCosineShelfEnableStateDescriptor();
        }
        #endregion
    }
}
