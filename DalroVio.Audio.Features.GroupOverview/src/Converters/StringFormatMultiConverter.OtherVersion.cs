/*
 * Builds display text by passing all MultiBinding values into the format string given as the
 * converter parameter.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Audio.Features.GroupOverview.Converters
{
    public class StringFormatMultiConverter : IMultiValueConverter
    {
        private static class Instancer
        {
            public static readonly StringFormatMultiConverter _Instance = new StringFormatMultiConverter();
        }

        public static StringFormatMultiConverter Default { get { return Instancer._Instance; } }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {

            // A null array, any unset value or a non-string parameter returns DoNothing.
            if (values != null && values.All(x => x != DependencyProperty.UnsetValue))
            {
                if (parameter is string)
                {
                    string format = (string) parameter;
                    // Counts the '{' characters as the number of Split parts minus one. For
                    // example, "{0} dB @ {1}" splits into three parts, so exactly two values are
                    // required, and a mismatch throws instead of returning DoNothing.
                    if (format.Split('{').Count() - 1 != values.Length)
                        throw new ArgumentException("string format args differs in numbers from values");

                    return string.Format(format, values);
                }
            }

            return Binding.DoNothing;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Unable to convert back");
        }
    }
}
