/*
 * Computes a meter value from four bound inputs: two flags, an output level and a threshold. If
 * either flag is true, the output passes through unchanged. Otherwise the result is output minus
 * threshold, rounded.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Audio.Models.Flexa.Converters
{
    public class DynamicMinimumVoltageMeterSourceSelectionConverter : IMultiValueConverter
    {
        public static DynamicMinimumVoltageMeterSourceSelectionConverter Default
        {
            get { return Instancer._Instance; }
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            double output = 0, threshold = 0;
            // The last two values are parsed from their string form, so any number or numeric
            // string works; with no format provider, parsing follows the current culture.
            if (!(values[0] is bool) || !(values[1] is bool) || values[2] == null || !double.TryParse(values[2].ToString(), out output) ||
                values[3] == null || !double.TryParse(values[3].ToString(), out threshold))
            {
                return Binding.DoNothing;
            }

            if ((bool) values[0] || (bool) values[1])
            {
                return output;
            }

            // For example, output 12.6 and threshold 3 give Math.Round(9.6) = 10. The default
            // rounding is to even, so 2.5 becomes 2.
            return Math.Round(output - threshold);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        private static class Instancer
        {
            public static readonly DynamicMinimumVoltageMeterSourceSelectionConverter _Instance = new DynamicMinimumVoltageMeterSourceSelectionConverter();
        }
    }
}
