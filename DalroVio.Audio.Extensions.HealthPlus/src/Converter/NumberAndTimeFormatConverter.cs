/*
 * Formats a numeric binding value as text through the TimeFormatProvider that is passed as the
 * converter parameter.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using DalroVio.Audio.Extensions.HealthPlus.Helpers;

namespace DalroVio.Audio.Extensions.HealthPlus.Converter
{
    public class NumberAndTimeFormatConverter : IValueConverter
    {
        #region Properties

        public static NumberAndTimeFormatConverter Default => Instancer._Instance;

        #endregion

        #region IValueConverter Member

        #region Public methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Both a value and a TimeFormatProvider parameter are required; otherwise the target
            // is left unchanged.
            if (value == null || parameter is not TimeFormatProvider t)
                return Binding.DoNothing;

            // The parse result is not checked. Text that is not a number leaves result at 0, and 0
            // is what gets formatted.
            double.TryParse(value.ToString(), out var result);
            // The provider's Format is called with an empty format string and no format provider.
            return t.Format(string.Empty, result, null);
        }

        #endregion

        #region Unsupported methods

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion

        #endregion

        #region Nested classes

        private static class Instancer
        {
            internal static readonly NumberAndTimeFormatConverter _Instance = new();
        }

        #endregion
    }
}
