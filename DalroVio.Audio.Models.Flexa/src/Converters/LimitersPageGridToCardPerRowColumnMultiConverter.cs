/*
 * Works out how many limiter cards fit along one axis of a grid from its height (values[0]) and
 * width (values[1]). The count is the integer part of the aspect ratio, never less than 1. The
 * instance built with ResultType.Rows divides height by width, and the ResultType.Columns instance
 * divides width by height. Both come from the nested instancer class. A missing or non-double size
 * gives 1.
 */
using DalroVio.Audio.Models.Flexa.ViewModels;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Linq;

namespace DalroVio.Audio.Models.Flexa.Converters
{
    public class LimitersPageGridToCardPerRowColumnMultiConverter : IMultiValueConverter
    {
        #region Instance

        private enum ResultType { Rows, Columns }

        private ResultType m_resultType;

        /// <summary>
        /// Rows hands out the field named ColumnInstance, which is built with ResultType.Rows;
        /// Columns hands out RowInstance, built with ResultType.Columns.
        /// </summary>
        public static LimitersPageGridToCardPerRowColumnMultiConverter Rows { get { return instancer.ColumnInstance; } }
        public static LimitersPageGridToCardPerRowColumnMultiConverter Columns { get { return instancer.RowInstance; } }

        private LimitersPageGridToCardPerRowColumnMultiConverter(ResultType resultType)
        {
            m_resultType = resultType;
        }

        #endregion Instance
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // At least two values are required, or indexing throws; a value that is not a double,
            // such as an unset binding value, becomes null and the result is 1.
            double? viewHeight = values[0] as double?;
            double? viewWidth = values[1] as double?;
            if (!viewHeight.HasValue || !viewWidth.HasValue)
                return 1;

            switch (m_resultType)
            {
                case ResultType.Rows:
                    // Example: height 900 and width 400 give 2.25, truncated to 2 rows; height 300
                    // and width 400 give 0.75, raised to 1.
                    return (int)Math.Max(viewHeight.Value / viewWidth.Value, 1);
                case ResultType.Columns:
                    // Example: width 1000 and height 300 give 3.33, truncated to 3 columns.
                    return (int)Math.Max(viewWidth.Value / viewHeight.Value, 1);
                default:
                    return 1;
            }


        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Unable to convert back the result of the boolean operation to the operation inputs");
        }

        #endregion IMultiValueConverter Members

        #region Instancer

        private static class instancer
        {
            internal static readonly LimitersPageGridToCardPerRowColumnMultiConverter
                ColumnInstance = new LimitersPageGridToCardPerRowColumnMultiConverter(ResultType.Rows);
            internal static readonly LimitersPageGridToCardPerRowColumnMultiConverter
                RowInstance = new LimitersPageGridToCardPerRowColumnMultiConverter(ResultType.Columns);
        }

        #endregion Instancer
    }
}
