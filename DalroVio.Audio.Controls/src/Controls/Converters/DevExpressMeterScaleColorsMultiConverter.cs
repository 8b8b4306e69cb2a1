/*
 * Builds a vertical LinearGradientBrush from a set of colour zones and returns a new DevExpress
 * gauge presentation of the type given as the parameter, filled with that brush. The bound values
 * are the brush array, the scale minimum and maximum, then one threshold for each brush after the
 * first. getValue normalises each threshold into the 0 to 1 span of the gradient. A type that none
 * of the branches matches falls through to Binding.DoNothing.
 */
using System;
using System.Linq;
using System.Windows.Data;
using System.Windows;
using System.Windows.Media;

namespace DalroVio.Audio.Controls.Converters
{
    public class DevExpressMeterScaleColorsMultiConverter : IMultiValueConverter
    {
        public static DevExpressMeterScaleColorsMultiConverter Default => DevExpressMeterScaleColorsMultiConverter.Instancer._Instance;

        public virtual object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // At least four values are needed and all must be set; the loop also reads values[2 +
            // i], so there must be brushes.Length + 2 values in all.
            if (values != null && values.All(x => x != DependencyProperty.UnsetValue) && values.Length >= 4)
            {
                Type type = (Type)parameter;

                // Each entry must be a SolidColorBrush, because only its Color is copied into the
                // stops.
                Brush[] brushes = (Brush[])values[0];
                LinearGradientBrush gradientBrush = null;

                gradientBrush = new LinearGradientBrush();
                // Offset 0 is the bottom and 1 the top, so the first brush colours the low end of
                // the scale.
                gradientBrush.StartPoint = new Point(0, 1);
                gradientBrush.EndPoint = new Point(0, 0);
                double val = 0.0;
                gradientBrush.GradientStops.Add(new GradientStop(((SolidColorBrush)(brushes[0])).Color, val));

                for(int i = 1; i < brushes.Length; i++)
                {
                    val = getValue(System.Convert.ToDouble(values[1]), System.Convert.ToDouble(values[2]), System.Convert.ToDouble(values[2 + i]));
                    // Each threshold gets two stops, the previous colour ending 0.1 below it and
                    // the new colour starting at it, which gives a short blend band. With min -60,
                    // max 0 and threshold -12, val is 0.8, so the stops sit at 0.7 and 0.8.
                    gradientBrush.GradientStops.Add(new GradientStop(((SolidColorBrush)(brushes[i - 1])).Color, (val - 0.1)));
                    gradientBrush.GradientStops.Add(new GradientStop(((SolidColorBrush)(brushes[i])).Color, val));
                }

                // Closes the gradient with the last colour so the top of the scale is fully
                // covered.
                gradientBrush.GradientStops.Add(new GradientStop(((SolidColorBrush)(brushes[brushes.Length - 1])).Color, 1.0));

                if (type == typeof(DevExpress.Xpf.Gauges.DefaultLinearScaleRangeBarPresentation))
                {
                    var predefinedRange = new DevExpress.Xpf.Gauges.DefaultLinearScaleRangeBarPresentation();
                    predefinedRange.Fill = gradientBrush;
                    return predefinedRange;
                }

                    if (type == typeof(DevExpress.Xpf.Gauges.DefaultLinearScaleRangePresentation))
                {
                    var predefinedRange = new DevExpress.Xpf.Gauges.DefaultLinearScaleRangePresentation();
                    predefinedRange.Fill = gradientBrush;
                    return predefinedRange;

                }

                if (type == typeof(DevExpress.Xpf.Gauges.DefaultLinearScaleLevelBarPresentation))
                {
                    var predefinedRange = new DevExpress.Xpf.Gauges.DefaultLinearScaleLevelBarPresentation();
                    predefinedRange.Fill = gradientBrush;
                    return predefinedRange;

                }


                if (type == typeof(DevExpress.Xpf.Gauges.RedThermometerLinearScaleLevelBarPresentation))
                {
                    var predefinedRange = new DevExpress.Xpf.Gauges.RedThermometerLinearScaleLevelBarPresentation();
                    predefinedRange.Fill = gradientBrush;
                    return predefinedRange;
                }
                    
                if (type == typeof(DevExpress.Xpf.Gauges.DefaultArcScaleRangeBarPresentation))
                {
                    // Arc presentations run the gradient diagonally from bottom-left to top-right
                    // instead of straight up.
                    gradientBrush.EndPoint = new Point(1, 0);
                    DevExpress.Xpf.Gauges.PredefinedArcScaleRangeBarPresentation predefinedRange = new DevExpress.Xpf.Gauges.DefaultArcScaleRangeBarPresentation();
                    predefinedRange.Fill = gradientBrush;
                    return predefinedRange;
                }

                if (type == typeof(DevExpress.Xpf.Gauges.DefaultArcScaleRangePresentation))
                {
                    gradientBrush.EndPoint = new Point(1, 0);
                    DevExpress.Xpf.Gauges.PredefinedArcScaleRangePresentation predefinedRange = new DevExpress.Xpf.Gauges.DefaultArcScaleRangePresentation();
                    predefinedRange.Fill = gradientBrush;
                    return predefinedRange;
                }

            }
        
            return Binding.DoNothing;
        }

        /// <summary>
        /// Maps the value linearly so that min gives 0 and max gives 1; values outside the range
        /// land outside 0 to 1.
        /// </summary>
        private double getValue(double min, double max, double value)
        {
            double val = 0;

            val = (value - min) / (max - min);


            return val;
        }


        /// <summary>
        /// Returns the value for the first binding and leaves the next two untouched.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return new object[] { value, Binding.DoNothing, Binding.DoNothing };
        }

        private static class Instancer
        {
            internal static readonly DevExpressMeterScaleColorsMultiConverter _Instance = new DevExpressMeterScaleColorsMultiConverter();
        }
    }
}
