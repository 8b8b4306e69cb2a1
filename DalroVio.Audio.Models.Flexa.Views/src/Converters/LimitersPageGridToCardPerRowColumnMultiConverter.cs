/*
 * Works out how many limiter cards fit across an available width, never less than one, for laying
 * out the limiter page grid. The first bound value is the width and the second is the card width.
 * Both the Rows and Columns instances compute the same quotient, truncated to an int.
 */
using DalroVio.Globalization;
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Audio.Models.Flexa.Views.Converters
{
    public class LimitersPageGridToCardPerRowColumnMultiConverter : IMultiValueConverter
    {
        public static LimitersPageGridToCardPerRowColumnMultiConverter Rows { get { return instancer.ColumnInstance; } }
        public static LimitersPageGridToCardPerRowColumnMultiConverter Columns { get { return instancer.RowInstance; } }

        private static class instancer
        {
            internal static readonly LimitersPageGridToCardPerRowColumnMultiConverter ColumnInstance = new LimitersPageGridToCardPerRowColumnMultiConverter(ResultType.Rows);
            internal static readonly LimitersPageGridToCardPerRowColumnMultiConverter RowInstance = new LimitersPageGridToCardPerRowColumnMultiConverter(ResultType.Columns);
        }
        private enum ResultType
        {
            Rows,
            Columns
        }

        private ResultType m_resultType;
        private LimitersPageGridToCardPerRowColumnMultiConverter(ResultType resultType)
        {
            m_resultType = resultType;
        }
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // values[0] and values[1] are read without a length check. The as double? yields null
            // for anything that is not a boxed double, including a boxed int.
            double? width = values[0] as double?;
            double? cardWidth = values[1] as double?;

            // Missing widths give one card rather than DoNothing.
            if (!width.HasValue || !cardWidth.HasValue)
                return 1;
            switch (m_resultType)
            {

                case ResultType.Rows:
                    // Math.Max raises the quotient to at least 1 before truncation. A width of 500
                    // and a card width of 180 give 2.77, cast to 2; a width of 100 gives 0.55,
                    // raised to 1.
                    return (int)Math.Max((width.Value / cardWidth.Value), 1);

                case ResultType.Columns:
                    return (int)Math.Max(width.Value / cardWidth.Value, 1);
            }

            return 1;

        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Unable to convert back the result of the boolean operation to the operation inputs");
        }
    }
}
