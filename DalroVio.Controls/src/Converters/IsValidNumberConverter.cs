/*
 * Decides whether a bound value is a usable number and returns one of two results fixed at
 * construction. A double or float counts as valid unless it is NaN. Any boxed integral type counts
 * as valid. Anything else, including null, strings and decimal, counts as invalid. Four shared
 * instances pair the results as booleans or Visibility values, plain or inverted.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Controls.Converters
{
    public class IsValidNumberConverter : IValueConverter
    {
        private readonly object m_invalidResult;
        private readonly object m_validResult;

        public static IsValidNumberConverter ToBoolean { get { return Instancer._ToBoolean; } }
        public static IsValidNumberConverter ToNotBoolean { get { return Instancer._ToNotBoolean; } }
        public static IsValidNumberConverter ToNotVisibility { get { return Instancer._ToNotVisibility; } }
        public static IsValidNumberConverter ToVisibility { get { return Instancer._ToVisibility; } }

        private IsValidNumberConverter(object validResult, object invalidResult)
        {
            m_validResult = validResult;
            m_invalidResult = invalidResult;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool result;
            // Infinity passes this check; only NaN is rejected.
            if (value is double)
                result = !double.IsNaN((double)value);
            else if (value is float)
                result = !float.IsNaN((float)value);
            else if (value is int || value is uint || value is short || value is ushort || value is long || value is ulong || value is byte || value is sbyte)
                result = true;
            else
                result = false;

            if (!result)
                return m_invalidResult;

            return m_validResult;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException("Not implemented");
        }

        private static class Instancer
        {
            /// <summary>
            /// Each pair is (valid, invalid): ToVisibility shows the element for a valid number and
            /// collapses it otherwise, while the Not variants swap the two results.
            /// </summary>
            internal static readonly IsValidNumberConverter _ToBoolean = new IsValidNumberConverter(true, false);
            internal static readonly IsValidNumberConverter _ToNotBoolean = new IsValidNumberConverter(false, true);
            internal static readonly IsValidNumberConverter _ToNotVisibility = new IsValidNumberConverter(Visibility.Collapsed, Visibility.Visible);
            internal static readonly IsValidNumberConverter _ToVisibility = new IsValidNumberConverter(Visibility.Visible, Visibility.Collapsed);
        }
    }
}
