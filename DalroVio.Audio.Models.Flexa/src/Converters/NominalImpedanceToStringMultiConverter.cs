/*
 * Formats a nominal impedance for display: a double other than zero is handed to the shared
 * ImpedanceToKeyConverter, zero shows as an empty string, and anything that is not a double shows
 * "N/A".
 */
using System;
using System.Globalization;
using System.Windows.Data;
using DalroVio.Audio.Common.Windows.Converters;

namespace DalroVio.Audio.Models.Flexa.Converters
{
    public class NominalImpedanceToStringMultiConverter : IValueConverter
    {
        public static NominalImpedanceToStringMultiConverter Default => Instancer._Instance;

        #region Singleton

        /// <summary>
        /// Initializes a new instance of the <see cref="NominalImpedanceToStringMultiConverter"/> class. 
        /// This constructor is private because this class implements a Singleton pattern.
        /// </summary>
        private NominalImpedanceToStringMultiConverter()
        {
        }

        private static class Instancer
        {
            internal static readonly NominalImpedanceToStringMultiConverter _Instance
                = new NominalImpedanceToStringMultiConverter();
        }

        #endregion

        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // Only a boxed double passes; a boxed int such as 8 fails this test and shows "N/A"
            // rather than being formatted.
            if (!(value is double))
            {
                return "N/A";
            }
            var nominalImpedance = (double)value;
            // Only an exact zero yields an empty string; any other value, even a tiny one, is
            // formatted by the shared converter with the same target type, parameter and culture.
            if (!nominalImpedance.Equals(0))
            {
                return ImpedanceToKeyConverter.Default.Convert(nominalImpedance, targetType, parameter, culture);
            }
            return string.Empty;
        }

        public Object ConvertBack(Object value, Type targetTypes, Object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
