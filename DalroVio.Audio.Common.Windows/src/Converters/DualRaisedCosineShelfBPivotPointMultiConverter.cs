/*
 * Pivot point multi-converter fixed to FilterB of a dual raised cosine shelf; all behaviour comes
 * from the base class.
 */
using DalroVio.Audio.Common.Filters.Enums;

namespace DalroVio.Audio.Common.Windows.Converters
{
    public class DualRaisedCosineShelfBPivotPointMultiConverter : BaseDualRaisedCosineShelfPivotPointMultiConverter
    {
        public DualRaisedCosineShelfBPivotPointMultiConverter() : base(DualRaisedCosineShelfIdentifier.FilterB)
        {

        }

    }
}
