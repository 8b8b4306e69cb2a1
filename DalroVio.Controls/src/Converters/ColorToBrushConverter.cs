/*
 * Wraps a color in a new SolidColorBrush and reads a SolidColorBrush's color back. It uses the
 * TryConvertTo extensions so the color can be delivered as the binding's target type. Input that
 * cannot be converted leaves the other side unchanged through Binding.DoNothing.
 */
using DalroVio.Extensions;
using System;
using System.Windows.Data;
using System.Windows.Media;

namespace DalroVio.Controls.Converters
{
    [ValueConversion(typeof(Color), typeof(Brush))]
    public class ColorToBrushConverter : IValueConverter
    {
        private static class Instancer
        {
            internal static readonly ColorToBrushConverter _Instance = new ColorToBrushConverter();
        }
        public static ColorToBrushConverter Default => Instancer._Instance;

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Each call creates a new brush, so targets never share a brush instance.
            if (value != null && value.TryConvertTo(out Color color))
                return new SolidColorBrush(color);
            else
                return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is SolidColorBrush brush && brush.Color.TryConvertTo(targetType, out object result))
                return result;
            else
                return Binding.DoNothing;
        }
    }
}
