/*
 * Pivot point multi-converter fixed to FilterA of a dual raised cosine shelf; all behaviour comes
 * from the base class.
 */
using DalroVio.Audio.Common.Filters.Enums;

namespace DalroVio.Audio.Common.Windows.Converters
{
    public class DualRaisedCosineShelfAPivotPointMultiConverter : BaseDualRaisedCosineShelfPivotPointMultiConverter
    {
        public DualRaisedCosineShelfAPivotPointMultiConverter() : base(DualRaisedCosineShelfIdentifier.FilterA)
        {

        }
    }
}
