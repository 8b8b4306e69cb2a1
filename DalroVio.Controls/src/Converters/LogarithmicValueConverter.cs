/*
 * Maps a bound value to its base-10 logarithm and back, so 1000 becomes 3 and 3 becomes 1000
 * again.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Controls.Converters
{
    public class LogarithmicValueConverter : IValueConverter
    {
        public static LogarithmicValueConverter Default { get { return Instancer._Instance; } }
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value is parsed from its ToString text, so numeric strings also work; zero gives
            // negative infinity and a negative number gives NaN.
            if (value == null || !double.TryParse(value.ToString(), out double number))
                return Binding.DoNothing;

            return Math.Log10(number);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Expects a boxed double; the cast throws for any other type, including a numeric
            // string.
            return Math.Pow(10, (double)value);
        }

        private static class Instancer
        {
            internal static readonly LogarithmicValueConverter _Instance = new LogarithmicValueConverter();
        }
    }
}
