/*
 * Maps a level onto a vertical position: five bound values give the scale's minimum and maximum,
 * the available height and the level itself, and the result places the minimum at the full height
 * and higher levels nearer zero.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Audio.Models.Flexa.Converters
{
    public class ValuesToDimensionMeterDbFsConverter : IMultiValueConverter
    {
        #region Singleton

        public static ValuesToDimensionMeterDbFsConverter Default => Instancer._Instance;

        private static class Instancer
        {
            internal static readonly ValuesToDimensionMeterDbFsConverter _Instance = new ValuesToDimensionMeterDbFsConverter();
        }

        #endregion

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length < 5)
                return Binding.DoNothing;

            double minValue;
            double maxValue;
            double yMin;
            double yMax;
            double val;

            // Each value goes through ToString and double.TryParse with the current culture, so
            // boxed numbers and numeric strings both work; index 2 is yMax and index 3 is yMin.
            if (!double.TryParse(values[0].ToString(), out minValue) || !double.TryParse(values[1].ToString(), out maxValue)
                || !double.TryParse(values[2].ToString(), out yMax) || !double.TryParse(values[3].ToString(), out yMin)
                || !double.TryParse(values[4].ToString(), out val))
                return Binding.DoNothing;

            // The range is the sum of the absolute bounds: -60 and 0 give 60, so with yMax 120 a
            // level of 0 lands at 0. Bounds of 0 and 0 give a range of 0, and the division below
            // then yields infinity or NaN rather than throwing.
            double totalAbsRange = minValue < 0 ? -minValue : minValue;
            totalAbsRange += maxValue < 0 ? -maxValue : maxValue;

            double singleDbSize = yMax / totalAbsRange;

            // Larger values move toward the top. For example, with yMax 120, min -60 and val -30,
            // the result is 120 - 2 * 30 = 60.
            return yMax - singleDbSize * (val - minValue);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
