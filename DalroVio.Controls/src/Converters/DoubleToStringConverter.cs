/*
 * Formats a boxed double as text with an optional format string from the parameter, and parses
 * text back into a double. Other values pass through ToString. Failed parsing returns NaN rather
 * than leaving the source unchanged.
 */
using DalroVio.Extensions;
using DalroVio.Globalization;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Controls.Converters
{
    public class DoubleToStringConverter
        : IValueConverter
    {
        public static DoubleToStringConverter Default { get => Instancer._Instance; }

        static class Instancer
        {
            internal static readonly DoubleToStringConverter _Instance = new DoubleToStringConverter();
        }

        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                // The as-cast succeeds only for a boxed double, so an int or decimal takes the
                // plain ToString path and the format is not applied. Formatting uses the current
                // thread culture, not the culture argument.
                double? doubleConvertible = value as double?;
                if (doubleConvertible is not null)
                {
                    string format = parameter as string;
                    if (format == null)
                    {
                        return doubleConvertible.Value.ToString();
                    }
                    else
                    {
                        return doubleConvertible.Value.ToString(format);
                    }
                }
                else
                {
                    return value.ToString();
                }
            }
            else
            {
                // Null shows as an empty string.
                return string.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if ((value != null))
            {
                // A non-null value must be a string, or the cast throws InvalidCastException.
                string valueAsString = (string)value;
                string format = parameter as string;
                if (format != null)
                {
                    // When a format is given, the text goes through ToUnformatted with it before
                    // parsing.
                    valueAsString = valueAsString.ToUnformatted(format);
                }
                // Parsing uses the current culture. Null or unparsable text gives double.NaN.
                if (double.TryParse(valueAsString, out double result))
                {
                    return result;
                }
            }
            return double.NaN;
        }

        #endregion
    }
}
