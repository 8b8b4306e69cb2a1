/*
 * One-way WPF converter that turns a maximum mains current into a short label, shown only for
 * limits under 32 A; Default returns a single shared instance held by the nested class.
 */
using System;
using System.Windows.Data;

namespace DalroVio.Audio.Models.Flexa.Converters{
    [ValueConversion(typeof(double), typeof(string))]
    public class MaxMainsCurrentValueToFlagConverter : IValueConverter {
        private static class Instancer {
            internal static readonly MaxMainsCurrentValueToFlagConverter _Instance
                = new MaxMainsCurrentValueToFlagConverter();
        }

        public static MaxMainsCurrentValueToFlagConverter Default { get { return Instancer._Instance; } }

        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            if (value == null) {
                return Binding.DoNothing;
            }
            // int.Parse needs the value's text to be a whole number.
            int maxMainsCurrent = int.Parse(value.ToString());
            // For example, 16 yields "[16A]", while 32 or more yields two spaces.
            if (maxMainsCurrent >= 32) {
                return "  ";
            }
            return string.Format("[{0}A]", maxMainsCurrent);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotSupportedException();
        }
    }
}
