/*
 * Two-way converter between DevExpress DefaultBoolean and bool, reached through one shared
 * instance on Default.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using DevExpress.Utils;

namespace DalroVio.Audio.Controls.Converters
{
    [ValueConversion(typeof(DefaultBoolean), typeof(bool))]
    public class DevExpressDefaultBooleanConverter : IValueConverter
    {
        public static DevExpressDefaultBooleanConverter Default => DevExpressDefaultBooleanConverter.Instancer._Instance;
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is DefaultBoolean)
            {
                // The converter parameter, parsed as a bool string such as "True", is the fallback
                // passed to ToBoolean for DefaultBoolean.Default; a missing or unparsable
                // parameter leaves it false.
                bool defaultValue = false;
                if (parameter != null)
                    bool.TryParse((string)parameter, out defaultValue);
                return ((DefaultBoolean) value).ToBoolean(defaultValue);
            }
                return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only True and False come back, so Default is never produced.
            if (value is bool)
                return ((bool) value) ? DefaultBoolean.True : DefaultBoolean.False;

            return Binding.DoNothing;
        }

        /// <summary>
        /// The nested class holds the shared instance, so it is created on first use of Default.
        /// </summary>
        private static class Instancer
        {
            internal static readonly DevExpressDefaultBooleanConverter _Instance = new DevExpressDefaultBooleanConverter();
        }
    }
}
