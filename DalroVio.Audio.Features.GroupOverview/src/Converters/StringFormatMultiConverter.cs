/*
 * Formats all bound values with String.Format, using the converter parameter as the format string.
 * Nothing is produced until every value is set.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Audio.Features.GroupOverview.Converters
{
    public class StringFormatMultiConverter : IMultiValueConverter
    {
        public static StringFormatMultiConverter Default { get { return Instancer._Instance; } }

        private static class Instancer
        {
            internal static readonly StringFormatMultiConverter _Instance = new StringFormatMultiConverter();
        }

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            if (values != null)
            {
                if (values.All(x => x != DependencyProperty.UnsetValue) && (parameter is string))
                {
                    var format = (string) parameter;
                    // The number of '{' characters must equal the number of values, or
                    // ArgumentException is thrown. For example, "{0} dB / {1} ms" with two values
                    // passes. A reused index or an escaped "{{" changes the count.
                    if (format.Split('{').Count() - 1 != values.Length)
                        throw new ArgumentException("string format args differs in numbers from values");

                    return String.Format(format, values);
                }
            }


            return Binding.DoNothing;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Unable to convert back");
        }
    }
}
