/*
 * Turns a boolean into a composite format string with a {0} slot for the caller to fill, choosing
 * a dB or dBu unit suffix; conversion runs one way only.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Armonia.Workspace.Views.Converters
{
    public class AnalogToFormatConverter : IValueConverter
    {
        #region IValueConverter

        /// <summary>
        /// The value is unboxed directly, so a null or non-bool value throws rather than falling
        /// back to either pattern.
        /// </summary>
        public object Convert(
                object value,
                Type targetType,
                object parameter,
                CultureInfo culture)
            => (bool)value
                ? "{0} dB"
                : "{0} dBu";

        public object ConvertBack(
                object value,
                Type targetType,
                object parameter,
                CultureInfo culture)
            => throw new NotImplementedException();

        #endregion
    }
}
