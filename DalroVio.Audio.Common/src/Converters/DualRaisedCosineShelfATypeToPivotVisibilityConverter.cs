/*
 * Pivot-visibility converter fixed to shelf A and exposed as one shared instance. The private
 * constructor allows creation only through the nested holder, which is initialised on first access
 * to Default.
 */
using DalroVio.Audio.Common.Filters.Enums;

namespace DalroVio.Audio.Common.Converters
{
    public class DualRaisedCosineShelfATypeToPivotVisibilityConverter : BaseDualRaisedCosineShelfTypeToPivotVisibilityConverter
    {
        public static DualRaisedCosineShelfATypeToPivotVisibilityConverter Default
        {
            get { return Instancer._Instance; }
        }

        private DualRaisedCosineShelfATypeToPivotVisibilityConverter()
        :base(DualRaisedCosineShelfIdentifier.A)
        {

        }

        private static class Instancer
        {
            internal static readonly DualRaisedCosineShelfATypeToPivotVisibilityConverter _Instance = new DualRaisedCosineShelfATypeToPivotVisibilityConverter();            
        }
    }
}
