/*
 * Supplies one shared enumerable descriptor for the high pass slope of the dual raised-cosine
 * shelf boundary filter; name and description return identical fixed text.
 */
using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Common.Components.Descriptors
{
    public sealed class DualRaisedCosineShelfBoundaryHighSlopeStateDescriptor : EnumerableStateDescriptor
    {
        public static DualRaisedCosineShelfBoundaryHighSlopeStateDescriptor Instance
        {
            get { return Instancer._Instance; }
        }

        public override string Name { get { return "Dual raised-cosine shelf boundary high pass filter slope"; } }
        public override string Description { get { return "Dual raised-cosine shelf boundary high pass filter slope"; } }

        /// <summary>
        /// Private in a sealed class, so the holder's static field creates the only instance.
        /// </summary>
        private DualRaisedCosineShelfBoundaryHighSlopeStateDescriptor() {  }

        private static class Instancer
        {
            internal static readonly DualRaisedCosineShelfBoundaryHighSlopeStateDescriptor _Instance = new DualRaisedCosineShelfBoundaryHighSlopeStateDescriptor();
        }
    }
}
