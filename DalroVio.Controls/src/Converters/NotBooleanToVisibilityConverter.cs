/*
 * Inverts a bool into a Visibility. False shows the element, and true gives the visibility named
 * by the parameter, Collapsed by default. The private constructor leaves Default as the only
 * instance.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Controls.Converters
{
    /// <summary>
    ///     Bool to Visibility converter.
    /// </summary>
    public class NotBooleanToVisibilityConverter : IValueConverter
    {
        private NotBooleanToVisibilityConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var visibility = Visibility.Collapsed;

            if (parameter is not null)
            {
                // Matching is case-insensitive, so "hidden" works. On a failed parse, TryParse
                // sets the result to default(Visibility), which is Visible.
                Enum.TryParse(parameter.ToString(),true, out visibility);
            }

            // The value must be a boxed bool; null or any other type fails the cast.
            return !(bool)value ? Visibility.Visible : visibility;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back from visibility value to bool");
        }

        public static NotBooleanToVisibilityConverter Default => Instancer._Instance;

        private static class Instancer
        {
            internal static readonly NotBooleanToVisibilityConverter _Instance = new NotBooleanToVisibilityConverter();
        }
    }
}
