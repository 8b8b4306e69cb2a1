using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Controls.Converters
{
    /// <summary>
    /// Converts a (<see cref="System.Double"/>) value in seconds to a text in seconds, or in milliseconds when it is not above 99 milliseconds.
    /// </summary>
    /// <remarks>If measure unit equals to 'seconds' the text will be shown using "0.00" format (i.e 60,123 seconds -> 60,12)</remarks>

    public class MilliSecondToSecondConverter : IValueConverter
    {
        /// <summary>
        /// True appends the "s" or "ms" suffix; false returns the bare number.
        /// </summary>
        private bool m_status;

        public static MilliSecondToSecondConverter Default => Instancer._Instance;
        public static MilliSecondToSecondConverter WithoutUnit => Instancer._Without;

        private MilliSecondToSecondConverter(bool status)
        {
            m_status = status;
        }

        private static class Instancer
        {
            internal static readonly MilliSecondToSecondConverter _Instance = new MilliSecondToSecondConverter(true);

            internal static readonly MilliSecondToSecondConverter _Without = new MilliSecondToSecondConverter(false);
        }
        /// <summary>
        /// Converts a value in seconds to a text in seconds or milliseconds.
        /// </summary>
        /// <param name="value">Value to convert.</param>
        /// <param name="targetType">Type of the binding target property.</param>
        /// <param name="parameter">Parameter to use in the converter.</param>
        /// <param name="culture">Culture for format and conversion.</param>
        /// <returns>Formatted string of a rounded value.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The input is in seconds; text that does not parse leaves result at 0, which shows as
            // "0.00ms". A null value throws here.
            double.TryParse(value.ToString(), out double result);
            result *= 1000;

            // Above 99 ms the value is shown in seconds: 0.1234 s gives 123.4 ms, shown as
            // "0.12s"; 0.05 s shows as "50.00ms".
            if (result > 99)
            {
                if (!m_status)
                {
                    // ToString without a culture uses the current thread culture, not the culture
                    // argument.
                    return (result / 1000).ToString("0.00");

                }
                else
                {
                    return (result / 1000).ToString("0.00") + "s";
                }
            }
            else
            {
                if (!m_status)
                {
                    return result.ToString("0.00");

                }
                else
                {
                    return result.ToString("0.00") + "ms";
                }
            }
        }

        ///<inheritdoc cref="IValueConverter.ConvertBack(object, Type, object, CultureInfo)"/>
        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConvertBack(value, targetType, parameter, culture);
        }

        /// <summary>
        /// This method is not implemented.
        /// </summary>
        /// <param name="value">This parameter is not used.</param>
        /// <param name="targetType">This parameter is not used.</param>
        /// <param name="parameter">This parameter is not used.</param>
        /// <param name="culture">This parameter is not used.</param>
        /// <exception cref="NotSupportedException">Will be thrown if cannot convert back the object.</exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert");
        }
    }
}
