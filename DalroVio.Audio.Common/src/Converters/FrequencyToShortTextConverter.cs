/*
 * Formats a frequency in hertz as short text, switching to thousands above 100. A unit is appended
 * only when the parameter is a boxed true.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Audio.Common.Converters
{
    public class FrequencyToShortTextConverter : IValueConverter
    {
        public static FrequencyToShortTextConverter Default
        {
            get { return Instancer._Instance; }
        }

        private FrequencyToShortTextConverter()
        {
        }

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a boolean parameter counts. A string such as "True" from markup gives null
            // here, so no unit is appended.
            var withText = parameter as bool?;
            var freqNullable = value as double?; ;
            // Input that is not a double returns the integer 0, not text.
            if (!freqNullable.HasValue)
            {
                return 0;
            }
            string lText = " K";
            double freq;
            int rounding = 0;
            // Values above 100 are divided by 1000 and keep two decimals up to 9999 and one above
            // that. Other values stay in hertz with no decimals: 1234.5 gives 1.23 K, 15000 gives
            // 15 K, and 80 gives 80 Hz.
            if (freqNullable > 100)
            {
                rounding = freqNullable > 9999 ? 1 : 2;
                freq = freqNullable.Value / 1000;
            }
            else
            {
                freq = freqNullable.Value;
                lText = " Hz";
            }
            // Concatenation formats the number with the current thread culture rather than the
            // culture argument. Math.Round uses banker's rounding at exact midpoints.
            return Math.Round(freq, rounding) + (withText == true ? lText : String.Empty);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion

        private static class Instancer
        {
            internal static readonly FrequencyToShortTextConverter _Instance = new FrequencyToShortTextConverter();
        }
    }
}
