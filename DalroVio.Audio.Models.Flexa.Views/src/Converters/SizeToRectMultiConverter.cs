/*
 * Builds a Rect from a bound width and height, with an optional integer offset for its top-left
 * corner.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Audio.Models.Flexa.Views.Converters
{
    public class SizeToRectMultiConverter : IMultiValueConverter
    {
        public static SizeToRectMultiConverter Default => Instancer._Instance;

        private SizeToRectMultiConverter()
        {
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Width and height must be boxed doubles in the first two values; anything else
            // returns Binding.DoNothing.
            if (values.Length < 2)
            {
                return Binding.DoNothing;
            }

            if (!(values[0] is double width))
            {
                return Binding.DoNothing;
            }

            if (!(values[1] is double height))
            {
                return Binding.DoNothing;
            }

            int left = 0;
            int top = 0;
            // The offset is used only when exactly four values are bound and both extras are boxed
            // ints. Otherwise the rectangle starts at 0, 0, so 100.0 and 50.0 give Rect(0, 0, 100,
            // 50).
            if (values.Length == 4 && values[2] is int x && values[3] is int y)
            {
                left = x;
                top = y;
            }

            // Rect's constructor throws for a negative width or height.
            return new Rect(left, top, width, height);
        }

        public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private static class Instancer
        {
            internal static readonly SizeToRectMultiConverter _Instance = new SizeToRectMultiConverter();
        }
    }
}
