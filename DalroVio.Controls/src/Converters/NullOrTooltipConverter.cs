/*
 * Turns a value into its string for a tooltip. It returns null rather than a blank string when the
 * value is null or its text is empty or whitespace.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Controls.Converters
{
    public class NullOrTooltipConverter : IValueConverter
    {

        public static NullOrTooltipConverter Default => instanceBuilder.DefaultInstance;

        private static class instanceBuilder
        {
            internal static readonly NullOrTooltipConverter DefaultInstance = new NullOrTooltipConverter();
        }

        private NullOrTooltipConverter()
        {

        }
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var s = value is null ? null : value.ToString();

            // "   " gives null, while " a " is returned with its spaces intact.
            if (string.IsNullOrWhiteSpace(s))
            {
                return null;
            }
            return s;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException("Not implemented");
        }
    }

}
