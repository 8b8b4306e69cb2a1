/*
 * Blends two colors according to where a number falls inside a range, choosing among several
 * ranges. The bound values are the current number followed by groups of four: a SolidColorBrush, a
 * second SolidColorBrush, a minimum and a maximum, with all numbers as boxed doubles. The first
 * group whose inclusive range holds the number decides the color. If none does, or if the layout
 * is wrong, a value is unset or a cast fails, the result is a fully transparent brush.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace DalroVio.Controls.Converters
{
    public class BrushGradientColorMultiConverter : IMultiValueConverter
    {
        private static class Instancer
        {
            internal static readonly BrushGradientColorMultiConverter _Instance = new BrushGradientColorMultiConverter();
        }
        public static BrushGradientColorMultiConverter Default => Instancer._Instance;

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            SolidColorBrush brush = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
            // The count after the first value must be a multiple of four; with only the current
            // value, the loop never runs and the brush stays transparent.
            if (values != null && (values.Length - 1) % 4 == 0)
            {
                if (values.All(v => v != DependencyProperty.UnsetValue))
                {
                    try
                    {
                        // values[0] = Current value
                        double currentValue = (double)values[0];

                        for (int i = 1; i < values.Length; i += 4)
                        {
                            // 1st Color
                            Color color1 = ((SolidColorBrush)values[i]).Color;
                            // 2nd Color
                            Color color2 = ((SolidColorBrush)values[i + 1]).Color;
                            // range for 2 colors: minValue <= currentValue <= maxValue
                            double minValue = (double)values[i + 2];// 1st
                            double maxValue = (double)values[i + 3];// 2nd

                            if (minValue <= currentValue && currentValue <= maxValue)
                            {
                                // The factor is 0 at minValue and 1 at maxValue. At the minimum,
                                // the color comes entirely from the second brush; at the maximum,
                                // entirely from the first.
                                double equalFactor = (currentValue - minValue) / (maxValue - minValue);

                                byte a = (byte)(color1.A * equalFactor + color2.A * (1 - equalFactor));
                                // Example: with range 0 to 100, current value 25, first R 255 and
                                // second R 0, the result is 255 * 0.25 + 0 * 0.75 = 63.75,
                                // truncated to 63.
                                byte r = (byte)(color1.R * equalFactor + color2.R * (1 - equalFactor));
                                byte g = (byte)(color1.G * equalFactor + color2.G * (1 - equalFactor));
                                byte b = (byte)(color1.B * equalFactor + color2.B * (1 - equalFactor));

                                brush = new SolidColorBrush(Color.FromArgb(a, r, g, b));
                                break;
                            }
                        }
                    }
                    catch (InvalidCastException)
                    {
                    }
                }
            }
            return brush;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
