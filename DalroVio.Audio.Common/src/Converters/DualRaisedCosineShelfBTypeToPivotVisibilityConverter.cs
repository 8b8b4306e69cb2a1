/*
 * Pivot-visibility converter fixed to shelf B and exposed as one shared instance. The private
 * constructor allows creation only through the nested holder, which is initialised on first access
 * to Default.
 */
using DalroVio.Audio.Common.Filters.Enums;

namespace DalroVio.Audio.Common.Converters
{
    public class DualRaisedCosineShelfBTypeToPivotVisibilityConverter : BaseDualRaisedCosineShelfTypeToPivotVisibilityConverter
    {
        public static DualRaisedCosineShelfBTypeToPivotVisibilityConverter Default
        {
            get { return Instancer._Instance; }
        }

        private DualRaisedCosineShelfBTypeToPivotVisibilityConverter()
        :base(DualRaisedCosineShelfIdentifier.B)
        {
        }

        private static class Instancer
        {
            internal static readonly DualRaisedCosineShelfBTypeToPivotVisibilityConverter _Instance = new DualRaisedCosineShelfBTypeToPivotVisibilityConverter();            
        }
    }
}
