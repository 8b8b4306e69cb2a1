/*
 * Produces a copy of a brush with its opacity set from the converter parameter. The parameter may
 * be a double or a string parsed with the invariant culture, such as "0.5". Input that is not a
 * brush, or a parameter that cannot be read, leaves the target unchanged.
 */
using DalroVio.MVVM.Windows;
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace DalroVio.Controls.Converters
{
    public class BrushToOpacityBrushConverter : IValueConverter
    {
        private static class Instancer
        {
            internal static readonly BrushToOpacityBrushConverter _Instance = new BrushToOpacityBrushConverter();
        }
        public static BrushToOpacityBrushConverter Default => Instancer._Instance;

        private BrushToOpacityBrushConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Brush brush && (parameter is double opacity || double.TryParse(parameter?.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out opacity)))
            {
                // Working on a clone leaves the source brush untouched and also allows frozen
                // brushes, such as the Brushes members, to be used as input.
                var opacityBrush = brush.Clone();
                opacityBrush.Opacity = opacity;
                return opacityBrush;
            }
            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException("Not implemented");
        }
    }
}
