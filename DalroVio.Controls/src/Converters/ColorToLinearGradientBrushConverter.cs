/*
 * Gives a five-stop vertical LinearGradientBrush for a color or solid brush, while a gradient
 * brush with at least four stops passes through unchanged. For a supplied color, the first and
 * third stops are derived from it with the HigherColor and LowerColor extensions, the second is
 * the color itself, and the last two stops are fixed. Inputs of any other kind get one shared
 * default gradient, built once in the static constructor.
 */
using Microsoft.Win32.SafeHandles;
using DalroVio.Graphics.Windows.Extensions;
using DalroVio.Utils;
using System;
using System.Windows.Data;
using System.Windows.Media;

namespace DalroVio.Controls.Converters
{
    public class ColorToLinearGradientBrushConverter:IValueConverter
    {
        /// <summary>
        /// A single instance is returned for every unrecognised input, so all such targets share
        /// it.
        /// </summary>
        private static readonly LinearGradientBrush m_defaultLinearGradientBrush;
        private static class Instancer
        {
            internal static readonly ColorToLinearGradientBrushConverter _Instance = new ColorToLinearGradientBrushConverter();
        }
        public static ColorToLinearGradientBrushConverter Default => Instancer._Instance;
        static ColorToLinearGradientBrushConverter()
        {
            GradientStopCollection gradientStopCollection = new GradientStopCollection();
            gradientStopCollection.Add(new GradientStop((Color)ColorConverter.ConvertFromString("#FF30454E"), 0d));
            gradientStopCollection.Add(new GradientStop((Color)ColorConverter.ConvertFromString("#FF2A3D45"), 0.250001d));
            gradientStopCollection.Add(new GradientStop((Color)ColorConverter.ConvertFromString("#FF24353D"), 0.431034d));
            gradientStopCollection.Add(new GradientStop((Color)ColorConverter.ConvertFromString("#FF919A9E"), 0.851163d));
            gradientStopCollection.Add(new GradientStop((Color)ColorConverter.ConvertFromString("#FFFFFFFF"), 1d));
            // In relative coordinates, the axis runs from y = 2.48324 below the element to y =
            // -1.40248 above it, a length of 3.88572. The bottom edge therefore sits near offset
            // 1.48324 / 3.88572 ≈ 0.38 and the top edge near 2.48324 / 3.88572 ≈ 0.64, so only
            // that middle part of the stops shows.
            m_defaultLinearGradientBrush = new LinearGradientBrush(gradientStopCollection, new System.Windows.Point(0.49976d, 2.48324d), new System.Windows.Point(0.49976d, -1.40248d));
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            LinearGradientBrush gradientBrush = value as LinearGradientBrush;
            // A gradient brush with fewer than four stops is handled like null and, since it is
            // not a solid brush or color, falls to the default below.
            if(gradientBrush != null && gradientBrush.GradientStops.Count >= 4)
            {
                return gradientBrush;
            }

            SolidColorBrush solidBrush = value as SolidColorBrush;
            if(solidBrush== null && !(value is Color))
            {
                return m_defaultLinearGradientBrush;
            }

            Color colorValue;
            if(solidBrush != null)
            {
                // Goes through BrushToColorConverter with typeof(Color), so the brush's color
                // comes back as a Color that can be cast.
                colorValue = (Color)BrushToColorConverter.Default.Convert(solidBrush, typeof(Color), null, culture);
            }else 
            {
                colorValue = (Color)value;
            }
            GradientStopCollection col = new GradientStopCollection();
            col.Add(new GradientStop(colorValue.HigherColor(20) ,0d));
            col.Add(new GradientStop(colorValue, 0.250001d));
            col.Add(new GradientStop(colorValue.LowerColor(30), 0.431034d));
            col.Add(new GradientStop((Color)ColorConverter.ConvertFromString("#FF919A9E"), 0.851163d));
            col.Add(new GradientStop(Colors.White, 1d));
            // Uses the same stop offsets and end points as the default, so a derived gradient
            // lines up with it.
            gradientBrush = new LinearGradientBrush(col, new System.Windows.Point(0.49976d, 2.48324d), new System.Windows.Point(0.49976d, -1.40248d));
            return gradientBrush;
        }

        
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
