/*
 * Supplies one shared gain descriptor for the dual raised-cosine shelf boundary filter, reached
 * through Instance; name and description return the same fixed text.
 */
using DalroVio.Audio.Components.Descriptors;

namespace DalroVio.Audio.Common.Components.Descriptors
{
    public sealed class DualRaisedCosineShelfBoundaryGainStateDescriptor : GainStateDescriptor
    {
        public static DualRaisedCosineShelfBoundaryGainStateDescriptor Instance
        {
            get { return Instancer._Instance; }
        }

        public override string Name { get { return "Dual raised-cosine shelf boundary filter gain"; } }
        public override string Description { get { return "Dual raised-cosine shelf boundary filter gain"; } }

        /// <summary>
        /// Private constructor: the holder's field below is the only place an instance is made.
        /// </summary>
        private DualRaisedCosineShelfBoundaryGainStateDescriptor() { }

        private static class Instancer
        {
            internal static readonly DualRaisedCosineShelfBoundaryGainStateDescriptor _Instance = new DualRaisedCosineShelfBoundaryGainStateDescriptor();
        }
    }
}
