/*
 * Formats a frequency as short text, switching to thousands above 100 and appending a unit when
 * the parameter is a boxed true. Anything other than a double yields the number 0.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Audio.Common.Windows.Converters
{
    public class FrequencyToShortTextConverter : IValueConverter
    {
        #region Static properties
        public static FrequencyToShortTextConverter Default { get => Instancer._Instance; }
        #endregion

        #region Constructors

        private FrequencyToShortTextConverter()
        {
        }

        #endregion

        #region Public methods
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool? WithUnit = parameter as bool?;
            double? freq = value as double?;

            if (!freq.HasValue)
            {
                return 0;
            }
            string f = " K";
            double r;
            int p = 0;
            // Above 100 the value is divided by 1000, keeping two decimals up to 9999 and one
            // beyond. Examples with the unit on: 1500 gives "1.5 K", 12345 gives "12.3 K", and 100
            // stays "100 Hz".
            if (freq > 100)
            {
                p = freq > 9999 ? 1 : 2;
                r = freq.Value / 1000;
            }
            else
            {
                r = freq.Value;
                f = " Hz";
            }
            // ToString uses the current culture, so the decimal separator follows it.
            return Math.Round(r, p).ToString() + (WithUnit.HasValue && WithUnit.Value ? f : string.Empty);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion

        #region Nestec Classes

        private static class Instancer
        {
            #region Static fields and constants

            public static readonly FrequencyToShortTextConverter _Instance = new FrequencyToShortTextConverter();

            #endregion
        }

        #endregion
    }
}
