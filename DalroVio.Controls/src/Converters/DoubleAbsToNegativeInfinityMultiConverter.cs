/*
 * Formats a level from values[0] as one-decimal invariant text, or shows "-∞" when it matches a
 * floor in values[1]. An optional bool in values[2] turns the floor check off. A bool parameter
 * forces the shown and parsed numbers to be negative. ConvertBack parses edited text back into a
 * single double, and falls back to -250 whenever the text is rejected.
 */
using DalroVio.Extensions;
using DalroVio.Globalization;
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Text.RegularExpressions;

namespace DalroVio.Controls.Converters
{
    public class DoubleAbsToNegativeInfinityMultiConverter
        : IMultiValueConverter
    {
        public static DoubleAbsToNegativeInfinityMultiConverter Default { get => Instancer._Instance; }

        static class Instancer
        {
            internal static readonly DoubleAbsToNegativeInfinityMultiConverter _Instance = new DoubleAbsToNegativeInfinityMultiConverter();
        }

        /// <summary>
        /// Accepts an optional leading minus followed by digits with at most one decimal point,
        /// such as "12", "-.5", "3." or "1.25". Exponents, group separators and inner signs are
        /// rejected.
        /// </summary>
        private static readonly Regex m_validationRegexValue = new Regex("^(-)?((\\d+)?(\\.)?(\\d+)|(\\d+)(\\.))$", RegexOptions.Compiled);

        #region IMultiValueConverter implementation

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            bool considerEquialy;
            // A missing or non-bool third value means the floor check is on.
            if (values.Length > 2 && (values[2] is bool))
            {
                considerEquialy = (bool)values[2];
            }
            else
            {
                considerEquialy = true;
            }
            
            // A non-double level returns DependencyProperty.UnsetValue, so the binding falls back
            // to its default value.
            if (!(values[0] is double level))
            {
                return DependencyProperty.UnsetValue;
            }
            // Equality allows a tolerance of 1e-6, so a level of 2.0000004 against a floor of 2
            // shows "-∞".
            if (considerEquialy && values[1] is double floor && Math.Abs(level - floor) < 0.000001)
            {
                return "-∞";
            }

            bool stat = false;
            // A non-null parameter must be a boxed bool, because it is cast directly. Null means
            // false.
            if (parameter == null)
            {
                parameter = stat;
            }
            stat = (bool)parameter;

            // Adding 0 turns a negative zero into a positive zero, so a level of -0.04 prints
            // "0.0" rather than "-0.0".
            double val = Math.Round((double)values[0], 1) + 0;

            if (stat)
            {
                // With the parameter true, 3.26 rounds to 3.3 and prints as "-3.3".
                val = (-1) * Math.Abs(val);
            }
            return val.ToString("F1", CultureInfo.InvariantCulture);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            var def = new object[] { -250d };

            var txt = value?.ToString();
            if (txt == null)
            {
                return def;
            }

            // Commas become dots, whitespace is trimmed and trailing dots are removed. So "12,5"
            // becomes "12.5" and "3," becomes "3".
            string strTmp = txt.Replace(',', '.').Trim().TrimEnd('.');

            bool stat = false;
            if (parameter == null)
            {
                parameter = stat;
            }
            stat = (bool)parameter;

            // The text must pass the regex, contain no "∞" and parse. Otherwise the -250 default
            // is returned, which includes "-∞". With the parameter true, "4.5" gives -4.5.
            if (CheckValueFormat(strTmp) && CheckForInfinite(strTmp) && double.TryParse(strTmp, NumberStyles.Any, CultureInfo.InvariantCulture, out double result))
            {
                def[0] = stat ? -Math.Abs(result) : result;
            }
            return def;
        }

        private static bool CheckValueFormat(string strToCheck)
        {
            return m_validationRegexValue.IsMatch(strToCheck);
        }

        private static bool CheckForInfinite(string str)
        {
            return !str.Any(c => c == '∞');
        }

        #endregion
    }
}
