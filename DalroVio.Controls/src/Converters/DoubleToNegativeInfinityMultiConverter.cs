/*
 * Shows values[0] rounded to one decimal, or "-∞" when it exactly equals values[1]. An optional
 * bool in values[2] can turn the match check off. The parameter text is used as the numeric
 * format. Failures never escape: Convert returns an empty string and ConvertBack returns -250.
 */
using DalroVio.Extensions;
using DalroVio.Graphics;
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Text.RegularExpressions;

namespace DalroVio.Controls.Converters
{
    public class DoubleToNegativeInfinityMultiConverter
        : IMultiValueConverter
    {
        public static DoubleToNegativeInfinityMultiConverter Default { get => Instancer._Instance; }

        static class Instancer
        {
            internal static readonly DoubleToNegativeInfinityMultiConverter _Instance = new DoubleToNegativeInfinityMultiConverter();
        }

        #region IMultiValueConverter implementation

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The empty string is returned when the first two values are not both doubles, or when
            // any exception is caught.
            string conversionResult = string.Empty;
            try
            {
                bool considerEquialy;
                // values.Length is read before the null check further down, so a null array throws
                // here, and the catch turns it into an empty string.
                if (values.Length > 2 && (values[2] is bool))
                {
                    considerEquialy = (bool)values[2];
                }
                else
                {
                    considerEquialy = true;
                }
                // The parameter is a .NET numeric format string applied with the current culture,
                // such as "F2". An empty format gives the general format.
                string format = (parameter == null) ? "" : parameter.ToString();
                if (values != null && values[0] is double && values[1] is double)
                {
                    double val = (double)values[0];
                    double val2 = (double)values[1];

                    // Adding 0 clears a negative zero. Example: 2.46 with "F2" rounds to 2.5 and
                    // prints "2.50".
                    var simpleString = (Math.Round(val, 1) + 0).ToString(format);
                    // Equality here is exact, with no tolerance.
                    conversionResult = ((val == val2) && considerEquialy) ? "-∞" : simpleString;
                }
            }
            catch
            {
            }
            return conversionResult;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // -250 stays as the result whenever the text is rejected or conversion throws.
            var conversionsResults = new object[] { -250d };
            try
            {
                // Commas become dots, but no trimming is done.
                string text = value?.ToString().Replace(',', '.');
                if (text != null && CheckValueFormat(text) && CheckForInfinite(text))
                {
                    double val = System.Convert.ToDouble(text, CultureInfo.InvariantCulture);
                    conversionsResults[0] = val;
                }
            }
            catch
            {
            }
            return conversionsResults;
        }

        private static bool CheckValueFormat(string strToCheck)
        {
            Regex rg = new Regex("((-)?)([0-9]{1,9})((\\.)?)(([0-9]{1,9})?)");
            return rg.Matches(strToCheck).Count == 1;
        }

        private static bool CheckForInfinite(string str)
        {
            return !str.Any(c => c == '∞');
        }

        #endregion
    }
}
