using DalroVio.Extensions;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Controls.Converters
{
    /// <summary>
    /// Converter creates an output by adding a value (or 1 by default) to the input.
    /// </summary>
    public class DoubleValueToOffsettedConverter : IValueConverter
    {
        #region Constants

        private const double DEFAULT_OFFSET_VALUE = 1.0;

        #endregion

        /// <summary>
        /// Provides the default instance of the converter.
        /// </summary>
        public static DoubleValueToOffsettedConverter Default
        {
            get
            {
                return Instancer._Instance;
            }
        }

        /// <summary>
        /// Converts the provided <paramref name="value"/> by adding an offset to it.
        /// The default (or unspecified parameter) value for the <paramref name="parameter"/> is 1.
        /// The parameter will be converted using the <see cref="double"/> type (using <see cref="ObjectExtensions.ConvertTo{T}(object)"/>).
        /// </summary>
        /// <param name="value">Value which will be used to apply the offset.</param>
        /// <param name="targetType">This value is not used.</param>
        /// <param name="parameter">Indicates a custom offset to use. The default value of this parameter is 1.0.</param>
        /// <param name="culture">This value is not used.</param>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value is passed through unchanged instead of being offset.
            if (value == null)
                return value;

            // With no parameter the offset is 1.0. A parameter is converted to double and may be
            // negative, which turns the offset into a subtraction.
            var offset = DEFAULT_OFFSET_VALUE;
            if (parameter != null)
                offset = parameter.ConvertTo<double>();

            return value.ConvertTo<double>() + offset;
        }

        /// <summary>
        /// Subtracts the same offset Convert adds, so the two round-trip. With parameter 2, the
        /// value 5 becomes 7 and 7 becomes 5 again.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return value;

            var offset = DEFAULT_OFFSET_VALUE;
            if (parameter != null)
                offset = parameter.ConvertTo<double>();

            return value.ConvertTo<double>() - offset;
        }

        #region Instancer

        private static class Instancer
        {
            internal static readonly DoubleValueToOffsettedConverter _Instance = new DoubleValueToOffsettedConverter();
        }

        #endregion
    }
}
