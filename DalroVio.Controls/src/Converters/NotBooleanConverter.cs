using System;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Controls.Converters
{
    /// <summary>
    /// Negates a boolean, both ways; any other value leaves the target unchanged.
    /// </summary>
    [ValueConversion(typeof(bool), typeof(bool))]
    public class NotBooleanConverter : IValueConverter
    {
        public static NotBooleanConverter Default => Instancer._Instance;

        private static class Instancer
        {
            internal static readonly NotBooleanConverter _Instance = new NotBooleanConverter();
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool b ? !b : Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool b ? !b : Binding.DoNothing;
        }
    }
}
