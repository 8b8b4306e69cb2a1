/*
 * Turns an impedance reading held in a double into display text. Two reserved readings map to the
 * Unknown and Learning resources, readings at or above a threshold map to High, and the rest
 * become ohm values. The threshold comes from the converter parameter when one is given, otherwise
 * from IMPEDANCE_THRESHOLD.
 */
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.Localization;
using DalroVio.Extensions;
using DalroVio.Globalization;
using System;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Audio.Common.Windows.Converters
{
    [ValueConversion(typeof(double), typeof(string))]
    public class ImpedanceToKeyConverter : IValueConverter
    {
        #region Static properties
        public static ImpedanceToKeyConverter Default { get => Instancer._Instance; }
        #endregion

        #region Fields

        private const double IMPEDANCE_THRESHOLD = 100;
        private const double IMPEDANCE_LEARNING_THRESHOLD = 655.34;
        private const double IMPEDANCE_INVALID_VALUE = 655.35;

        #endregion

        #region Public methods
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is double))
            {
                return null;
            }

            double impedance = (double)value;

            // Both reserved readings are matched by exact equality, so a value that differs only
            // in its last bits is treated as an ordinary impedance.
            if (impedance.Equals(IMPEDANCE_INVALID_VALUE))
            {
                return LocalizationManager.GetResource<string>(AudioCommonTextKeys.Unknown);
            }

            if (impedance.Equals(IMPEDANCE_LEARNING_THRESHOLD))
            {
                return LocalizationManager.GetResource<string>(AudioCommonTextKeys.Learning);
            }
            else if (parameter != null)
            {
                // The parameter is first read as a number from its text, parsed with the current
                // culture, and then checked for IProvideImpedenceHizThreshold. If neither applies,
                // or the reading is below the threshold, control falls through to numeric
                // formatting and IMPEDANCE_THRESHOLD is not consulted.
                if (double.TryParse(parameter.ToString(), out double impHighThreshold))
                {
                    if(impedance >= impHighThreshold)
                    {
                        return LocalizationManager.GetResource<string>(AudioCommonTextKeys.High);
                    }
                }

                if (parameter is IProvideImpedenceHizThreshold threshold)
                {
                    if(impedance >= threshold.ImpedanceHizThreshold)
                    {
                        return LocalizationManager.GetResource<string>(AudioCommonTextKeys.High);
                    }
                }
            }
            else if (impedance >= IMPEDANCE_THRESHOLD)
            {
                return LocalizationManager.GetResource<string>(AudioCommonTextKeys.High);
            }

            // From 10 upward the fraction is dropped, so 47.8 shows as "47 Ω". Below 10 at most
            // one decimal is kept, so 4.76 shows as "4.8 Ω" and 5 as "5 Ω". Exactly zero gives an
            // empty string.
            if (impedance >= 10d)
            {
                return Math.Truncate(impedance).ToString() + " " + "Ω";
            }
            else if (!impedance.Equals(0d))
            {
                return impedance.ToString("0.# Ω");
            }

            return "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back a key to an actual impedance value");
        }
        #endregion

        #region Nestec Classes

        private static class Instancer
        {
            #region Static fields and constants

            public static readonly ImpedanceToKeyConverter _Instance = new ImpedanceToKeyConverter();

            #endregion
        }

        #endregion
    }
}
