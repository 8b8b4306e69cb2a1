/*
 * Shows a positive fraction as a "1 : N" ratio, where N is the rounded reciprocal; zero or
 * negative fractions show "1 : inf", and non-double values leave the target unchanged.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Audio.Models.Flexa.Converters
{
    public class NumberToRatioConverter : IValueConverter
    {
        #region Singleton

        public static NumberToRatioConverter Default => Instancer._Instance;

        private NumberToRatioConverter()
        {
        }

        private static class Instancer
        {
            internal static readonly NumberToRatioConverter _Instance = new NumberToRatioConverter();
        }

        #endregion

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double fraction;
            if (value is double)
                fraction = (double)value;
            else
                return Binding.DoNothing;
            // A fraction of 0.25 gives 4 and "1 : 4". Math.Round rounds midpoints to even, so a
            // fraction of 2 gives 0.5, which rounds to 0 and shows "1 : 0".
            var str = fraction <= 0 ? "inf" : Math.Round(1 / fraction).ToString("0");
            return "1 : " + str;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException("Not implemented");
        }

        #endregion
    }
}
