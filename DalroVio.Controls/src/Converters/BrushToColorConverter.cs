/*
 * Works as the inverse of ColorToBrushConverter: each direction calls the opposite direction of
 * that converter's shared instance. Reading a brush as a color therefore handles only
 * SolidColorBrush, and any other input gives Binding.DoNothing.
 */
using System.Windows.Data;
using System.Windows.Media;
using System;

namespace DalroVio.Controls.Converters
{
    [ValueConversion(typeof(Brush), typeof(Color))]
    public class BrushToColorConverter : IValueConverter
    {
        private static class Instancer
        {
            internal static readonly BrushToColorConverter _Instance = new BrushToColorConverter();
        }

        public static BrushToColorConverter Default => Instancer._Instance;

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // targetType is passed through, so the color is converted to whatever type the binding
            // asks for.
            return ColorToBrushConverter.Default.ConvertBack(value, targetType, parameter, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return ColorToBrushConverter.Default.Convert(value, targetType, parameter, culture);
        }
    }
}
