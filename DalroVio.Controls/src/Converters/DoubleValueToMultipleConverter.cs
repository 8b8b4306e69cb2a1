/*
 * Multiplies a bound number by a factor from the parameter, or by 1 when there is none, and
 * divides by the factor on the way back. The two directions read the parameter differently:
 * Convert rewrites its decimal mark for the current culture, while ConvertBack passes it straight
 * to ConvertTo. Null passes through unchanged both ways.
 */
using DalroVio.Extensions;
using DalroVio.Globalization;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Controls.Converters
{
    public class DoubleValueToMultipleConverter
        : IValueConverter
    {
        public static DoubleValueToMultipleConverter Default { get => Instancer._Instance; }

        static class Instancer
        {
            internal static readonly DoubleValueToMultipleConverter _Instance = new DoubleValueToMultipleConverter();
        }

        #region Constructors and destructors
        private const double DEFAULT_MULTIPLIER_VALUE = 1.0;
        /// <summary>
        /// The private constructor makes Default the only instance.
        /// </summary>
        private DoubleValueToMultipleConverter() { }
        #endregion

        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                var valueToMultiply = DEFAULT_MULTIPLIER_VALUE;
                if (parameter != null)
                {
                    string StringFormat = parameter.ToString();
                    // This probes how the current culture reads "1.0". If the parse fails, or
                    // gives 10 because "." is a group separator there, dots in the parameter
                    // become commas. Otherwise commas become dots. So "0.5" becomes "0,5" in such
                    // a culture.
                    if (!double.TryParse("1.0", out double res) || res == 10)
                    {
                        StringFormat = StringFormat.Replace(".", ",");
                    }
                    else
                    {
                        StringFormat = StringFormat.Replace(",", ".");
                    }

                    // A parameter that still fails to parse leaves the factor at 0, so every
                    // nonzero value then converts to 0.
                    double.TryParse(StringFormat, out valueToMultiply);
                }

                double valueToBeSubstituded = value.ConvertTo<double>();
                // A zero value returns the double 0.
                if (valueToBeSubstituded == 0) return 0d;
                return valueToBeSubstituded * valueToMultiply;
            }
            else
            {
                return value;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                var valueToDivide = DEFAULT_MULTIPLIER_VALUE;
                if (parameter != null)
                {
                    // Example: with factor 0.5, 10 converts to 5 and 5 converts back to 10. A
                    // factor of 0 gives infinity or NaN here, because this is double division.
                    valueToDivide = parameter.ConvertTo<double>();
                }

                return value.ConvertTo<double>() / valueToDivide;
            }
            else
            {
                return value;
            }
        }

        #endregion
    }
}
