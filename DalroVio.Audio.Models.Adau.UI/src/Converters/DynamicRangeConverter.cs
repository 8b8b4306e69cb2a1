using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Audio.Models.Adau.UI.Converters
{
    /// <summary>
    /// Top of an output meter's range (OttoCanali meters tab): the channel's output limiter gain factor as
    /// a number; a value that is no number leaves the meter's own maximum.
    /// </summary>
    [ValueConversion(typeof(object), typeof(double))]
    public class DynamicRangeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is IConvertible number && value is not string ? System.Convert.ToDouble(number, culture) : DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back a meter range");
        }
    }
}
