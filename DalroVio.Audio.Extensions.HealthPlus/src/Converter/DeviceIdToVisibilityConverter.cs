/*
 * Turns a bound value into a WPF Visibility, collapsing the element only for null, and shares one
 * converter through the static Default property, whose instance lives in a nested holder class.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Audio.Extensions.HealthPlus.Converter
{
    [ValueConversion(typeof(string), typeof(string))]
    public class DeviceIdToVisibilityConverter : IValueConverter
    {
        public static DeviceIdToVisibilityConverter Default
        {
            get { return Instancer._Instance; }
        }

        /// <summary>
        /// Only null collapses the element. An empty string still shows it.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any non-null value, of any type, shows the element, so a bound non-string value also
            // counts as present.
            return value == null ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Because this always throws, bindings using this converter must stay one-way.
            throw new NotSupportedException("Unable to convert back a " + typeof(string).Name + " to a " + typeof(string).Name + " object");
        }

        private static class Instancer
        {
            internal static readonly DeviceIdToVisibilityConverter _Instance = new DeviceIdToVisibilityConverter();
        }
    }
}
