/*
 * Converts a Color to its text form and parses text back into a Color with the WPF ColorConverter.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;

namespace DalroVio.Controls.Converters
{
    public class ColorToStringConverter : IValueConverter
    {
        private static class Instancer
        {
            internal static readonly ColorToStringConverter _Instance = new ColorToStringConverter();
        }
        public static ColorToStringConverter Default => Instancer._Instance;

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Color.ToString typically gives the "#AARRGGBB" form; a value that is not a Color
            // throws here.
            return ((Color)value).ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                return ColorConverter.ConvertFromString((string)value);
            }
            catch
            {
                // Any parsing failure, including a null string, returns UnsetValue, so the binding
                // receives no value instead of an exception.
                return System.Windows.DependencyProperty.UnsetValue;
            }
        }
    }
}
