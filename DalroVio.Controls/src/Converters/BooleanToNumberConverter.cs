/*
 * Maps a boolean to one of two numbers given in the converter parameter as "falseValue_trueValue",
 * parsed with the invariant culture. It maps a number back to a boolean by comparing it with the
 * false value. ToInt exposes a nested converter that runs the same conversion and truncates the
 * result to an int.
 */
using System.Windows.Data;
using System.Windows;
using System;
using System.Globalization;

namespace DalroVio.Controls.Converters
{
    [ValueConversion(typeof(Boolean), typeof(Double), ParameterType = typeof(string))]
    public class BooleanToNumberConverter : IValueConverter
    {
        private static class Instancer
        {
            internal static readonly BooleanToNumberConverter _Instance = new BooleanToNumberConverter();
        }

        public static BooleanToNumberConverter Default => Instancer._Instance;
        public static IValueConverter ToInt => BooleanToIntConverter.Default;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is bool))
                return 1; //any integer value

            var values = parseParameter(parameter);

            return ((bool)value ? values[1] : values[0]);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var values = parseParameter(parameter);

            // Any value other than the false value reads as true. With parameter "0_1", 0 gives
            // false, while both 1 and 3 give true.
            return ((value == null ? null : System.Convert.ToDouble(value, CultureInfo.InvariantCulture)) != values[0]);
        }

        /// <summary>
        /// Returns [falseValue, trueValue]. "0.5_2" gives [0.5, 2]; "5" gives [5, 1], because a
        /// lone number leaves the true value at 1; a null parameter leaves both at 0. A part that
        /// fails to parse stays 0, and any parts after the second are ignored.
        /// </summary>
        private static double[] parseParameter(object parameter)
        {
            double[] values = new double[2];
            if (parameter == null)
                return values;

            string[] split = parameter.ToString().Split('_');

            double t;
            if (Double.TryParse(split[0], NumberStyles.Any, CultureInfo.InvariantCulture, out t))
                values[0] = t;

            if (split.Length == 1)
                values[1] = 1;
            else if (Double.TryParse(split[1], NumberStyles.Any, CultureInfo.InvariantCulture, out t))
                values[1] = t;

            return values;
        }

        private class BooleanToIntConverter : IValueConverter
        {
            private static class Instancer
            {
                internal static readonly BooleanToIntConverter _Instance = new BooleanToIntConverter();
            }

            public static BooleanToNumberConverter.BooleanToIntConverter Default => Instancer._Instance;

            public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                object result = BooleanToNumberConverter.Default.Convert(value, targetType, parameter, culture);
                // Only double results are truncated, so 2.7 becomes 2; the int 1 returned for
                // input that is not a bool passes through as is.
                return result is double number ? (int)number : result;
            }

            public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                return BooleanToNumberConverter.Default.ConvertBack(value, targetType, parameter, culture);
            }
        }
    }
}
