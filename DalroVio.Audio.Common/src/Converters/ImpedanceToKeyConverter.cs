using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Localization;
using System;
using System.Globalization;
using System.Windows.Data;
using DalroVio.Windows.Globalization;

namespace DalroVio.Audio.Common.Converters
{
    /// <summary>
    /// Converter for the ImpedanceKey property: returns "n.n Ω" or just "High" if equal or above threshold of 100.
    /// </summary>
    [ValueConversion(typeof(double), typeof(string))]
    public class ImpedanceToKeyConverter : IValueConverter
    {
        /// <summary>
        /// Used as the "High" cut-off only when no ConverterParameter is given.
        /// </summary>
        private const Double IMPEDANCE_THRESHOLD = 100;
        /// <summary>
        /// These two exact values are compared with Equals, so the incoming reading must match them
        /// exactly to show "Learning" or "Unknown"; a nearby value such as 655.349 falls through to
        /// the numeric display.
        /// </summary>
        private const Double IMPEDANCE_LEARNING_THRESHOLD = 655.34;
        private const Double IMPEDANCE_INVALID_VALUE = 655.35;

        /// <summary>
        /// Gets an instance shared by the entire application.
        /// </summary>
        public static ImpedanceToKeyConverter Default
        {
            get { return Instancer._Instance; }
        }

        /// <summary>
        /// Converts an Impedance value into a display value.
        /// </summary>
        /// <param name="value">The impedance value to convert.</param>
        /// <param name="targetType">This parameter is not applicable.</param>
        /// <param name="parameter">This parameter is not applicable.</param>
        /// <param name="culture">This parameter is not applicable.</param>
        /// <returns>The converted value.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is double))
                return null;

            var impValue = (double)value;
            // The special readings are checked before any threshold; otherwise both values, being
            // above 100, would be shown as "High".
            if (impValue.Equals(IMPEDANCE_INVALID_VALUE))
            {
                return LocalizationManager.GetResource<string>(AudioCommonTextKeys.Unknown);
            }
            if (impValue.Equals(IMPEDANCE_LEARNING_THRESHOLD))
            {
                return LocalizationManager.GetResource<string>(AudioCommonTextKeys.Learning);
            }

            if (parameter != null)
            {
                Double impHighThreshold = 0;

                // A numeric parameter, given as a number or a string, is parsed with the current
                // culture, so "1,5" and "1.5" may parse differently across locales.
                if (Double.TryParse(parameter.ToString(), out impHighThreshold) && impValue >= impHighThreshold)
                    return LocalizationManager.GetResource<string>(AudioCommonTextKeys.High);

                // The parameter may also be an object exposing its own threshold; if neither form
                // applies, no "High" check is made at all, not even against the default of 100.
                var impInst = parameter as IProvideImpedenceHizThreshold;

                if (impInst != null && impValue >= impInst.ImpedanceHizThreshold)
                    return LocalizationManager.GetResource<string>(AudioCommonTextKeys.High);
            }
            else
            {
                if (impValue >= IMPEDANCE_THRESHOLD)
                    return LocalizationManager.GetResource<string>(AudioCommonTextKeys.High);
            }

            // From 10 ohm up the fraction is dropped, not rounded: 12.9 shows as "12 Ω". Below 10
            // one optional decimal is kept: 4.56 shows as "4.6 Ω".
            if (impValue >= 10)
            {
                return Math.Truncate(impValue) + " Ω";
            }
            else if (!impValue.Equals(0))
            {
                return impValue.ToString("0.# Ω");
            }
            else
            {
                // Zero yields an empty string, so a reading of exactly 0 shows nothing.
                return "";
            }
        }

        /// <summary>
        /// Always throws a not supported exception since converting back from a key to an actual impedance value doesn't make sense.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="targetType">This parameter is not applicable.</param>
        /// <param name="parameter">This parameter is not applicable.</param>
        /// <param name="culture">This parameter is not applicable.</param>
        /// <returns>The converted value.</returns>
        /// <exception cref="NotSupportedException">Thrown once called.</exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back a key to an actual impedance value");
        }

        /// <summary>
        /// This class stores the instance shared by the entire application.
        /// </summary>
        private static class Instancer
        {
            /// <summary>
            /// Stores the instance shared by the entire application.
            /// </summary>
            internal static readonly ImpedanceToKeyConverter _Instance = new ImpedanceToKeyConverter();
        }
    }
}
