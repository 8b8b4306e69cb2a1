/*
 * Renders a fractional value as a "1 : N" ratio string.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Audio.Models.Flexa.Views.Converters
{
    public class NumberToRatioConverter : IValueConverter
    {
        public static NumberToRatioConverter Default => Instancer._Instance;

        private NumberToRatioConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double items;
            if (value is double d)
            {
                items = d;
            }
            else
            {
                return Binding.DoNothing;
            }
            // N is the reciprocal rounded to a whole number: 0.25 gives "1 : 4" and 0.3 gives "1 :
            // 3". Math.Round rounds halves to even, so 0.4 becomes 2.5 and then "1 : 2". Zero or
            // negative values give "1 : inf".
            string amount = (items <= 0) ? "inf" : Math.Round(1/items).ToString("0");
            return "1 : " + amount;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException("Not implemented");
        }

        private static class Instancer
        {
            internal static readonly NumberToRatioConverter _Instance = new NumberToRatioConverter();
        }
    }
}
