/*
 * Supplies one shared enumerable descriptor for the low pass slope of the dual raised-cosine shelf
 * boundary filter, matching the high pass slope descriptor; name and description return identical
 * fixed text.
 */
using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Common.Components.Descriptors
{
    public sealed class DualRaisedCosineShelfBoundaryLowSlopeStateDescriptor : EnumerableStateDescriptor
    {
        public static DualRaisedCosineShelfBoundaryLowSlopeStateDescriptor Instance
        {
            get { return Instancer._Instance; }
        }

        public override string Name { get { return "Dual raised-cosine shelf boundary low pass filter slope"; } }
        public override string Description { get { return "Dual raised-cosine shelf boundary low pass filter slope"; } }

        /// <summary>
        /// Private, so Instance returns the single object the holder makes.
        /// </summary>
        private DualRaisedCosineShelfBoundaryLowSlopeStateDescriptor() { }

        private static class Instancer
        {
            internal static readonly DualRaisedCosineShelfBoundaryLowSlopeStateDescriptor _Instance = new DualRaisedCosineShelfBoundaryLowSlopeStateDescriptor();
        }
    }
}
