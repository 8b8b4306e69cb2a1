/*
 * Ties the shared pivot-point multi-converter base to shelf A by passing
 * DualRaisedCosineShelfIdentifier.A to its constructor; it adds no logic.
 */
using DalroVio.Audio.Common.Filters.Enums;

namespace DalroVio.Audio.Common.Converters
{
    public class DualRaisedCosineShelfAPivotPointMultiConverter : BaseDualRaisedCosineShelfPivotPointMultiConverter
    {
        public DualRaisedCosineShelfAPivotPointMultiConverter() : base(DualRaisedCosineShelfIdentifier.A)
        {
        }
    }
}
