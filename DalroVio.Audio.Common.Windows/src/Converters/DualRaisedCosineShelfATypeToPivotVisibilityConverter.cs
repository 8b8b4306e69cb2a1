/*
 * Pivot visibility converter fixed to FilterA of a dual raised cosine shelf, with its conversion
 * inherited from the base class.
 */
using DalroVio.Audio.Common.Filters.Enums;

namespace DalroVio.Audio.Common.Windows.Converters
{
    public class DualRaisedCosineShelfATypeToPivotVisibilityConverter : BaseDualRaisedCosineShelfTypeToPivotVisibilityConverter
    {
        #region Static properties
        public static DualRaisedCosineShelfATypeToPivotVisibilityConverter Default { get => Instancer._Instance; }
        #endregion
        #region Constructors

        /// <summary>
        /// The constructor is private, so outside code reaches this converter only through the
        /// shared Default instance held by the nested Instancer.
        /// </summary>
        private DualRaisedCosineShelfATypeToPivotVisibilityConverter():base(DualRaisedCosineShelfIdentifier.FilterA)
        {

        }

        #endregion

        #region Nestec Classes

        private static class Instancer
        {
            #region Static fields and constants

            public static readonly DualRaisedCosineShelfATypeToPivotVisibilityConverter _Instance = new DualRaisedCosineShelfATypeToPivotVisibilityConverter();

            #endregion
        }

        #endregion
    }
}
