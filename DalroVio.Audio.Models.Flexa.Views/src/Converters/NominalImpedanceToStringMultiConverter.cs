/*
 * Formats a nominal impedance for display, handling missing and zero values itself and passing
 * every other value to ImpedanceToKeyConverter.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using DalroVio.Audio.Common.Windows.Converters;

namespace DalroVio.Audio.Models.Flexa.Views.Converters
{
    public class NominalImpedanceToStringMultiConverter : IValueConverter
    {
        public static NominalImpedanceToStringMultiConverter Default => Instancer._Instance;

        private NominalImpedanceToStringMultiConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything that is not a boxed double, null included, shows "N/A".
            if (!(value is double nominalImpedance))
            {
                return "N/A";
            }

            // Exactly zero shows as an empty string instead of going through the impedance lookup.
            if (nominalImpedance.Equals(0.0))
            {
                return string.Empty;
            }

            // Target type, parameter and culture pass through unchanged, so the result is whatever
            // the shared impedance converter returns.
            return ImpedanceToKeyConverter.Default.Convert(nominalImpedance, targetType, parameter, culture);
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private static class Instancer
        {
            internal static readonly NominalImpedanceToStringMultiConverter _Instance = new NominalImpedanceToStringMultiConverter();
        }
    }
}
