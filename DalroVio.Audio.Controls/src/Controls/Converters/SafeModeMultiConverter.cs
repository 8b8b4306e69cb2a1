/*
 * Multi-binding converter that ANDs its boolean inputs, reached through a shared Default instance.
 */
using System;
using System.Windows.Data;
using DevExpress.Utils;
using DevExpress.Xpf.Gauges;
using System.Globalization;

namespace DalroVio.Audio.Controls.Converters
{
    [ValueConversion(typeof(bool), typeof(bool))]
    public class SafeModeMultiConverter : IMultiValueConverter
    {
        public static SafeModeMultiConverter Default => SafeModeMultiConverter.Instancer._Instance;

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            bool result = true;
            // The loop starts at index 1, so values[0] never affects the result, and an array of
            // one item or none gives true; every later value must be a bool.
            for (int i = 1; i < values.Length; ++i)
            {
                result &= (bool)values[i];
            }
            return result;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Pushes the same bool back to two bindings.
            return new object[] { (bool)value , (bool)value};
        }

        private static class Instancer
        {

            internal static readonly SafeModeMultiConverter _Instance = new SafeModeMultiConverter();
        }
    }
}
