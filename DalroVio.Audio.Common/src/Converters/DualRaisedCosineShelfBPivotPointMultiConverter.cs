/*
 * Ties the shared pivot-point multi-converter base to shelf B by passing
 * DualRaisedCosineShelfIdentifier.B to its constructor; it adds no logic.
 */
using DalroVio.Audio.Common.Filters.Enums;

namespace DalroVio.Audio.Common.Converters
{
    public class DualRaisedCosineShelfBPivotPointMultiConverter : BaseDualRaisedCosineShelfPivotPointMultiConverter
    {
        public DualRaisedCosineShelfBPivotPointMultiConverter() : base(DualRaisedCosineShelfIdentifier.B)
        {
        }
    }
}
