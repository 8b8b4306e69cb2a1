/*
 * Multi-value binding converter that maps a fraction onto a numeric range, returning a boxed
 * double placed that far from the second value toward the first. Like the scale converter, it
 * ignores targetType, parameter and culture, and exposes one shared instance through Default.
 */
using System;
using System.Linq;
using System.Windows.Data;
using System.Windows;

namespace DalroVio.Audio.Controls.Converters
{
    public class DevExpressMeterScalePositionMultiConverter : IMultiValueConverter
    {
        public static DevExpressMeterScalePositionMultiConverter Default => DevExpressMeterScalePositionMultiConverter.Instancer._Instance;

        public virtual object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values != null)
            {
                // Fractions outside 0 to 1 are not clamped, so 100, 0 and 1.5 give 150.
                if (values.All(x => x != DependencyProperty.UnsetValue))
                {
                    // Linear interpolation between values[1] and values[0] by the fraction
                    // values[2]; for example 100, 0 and 0.25 give 25.
                    return ((System.Convert.ToDouble(values[0]) - System.Convert.ToDouble(values[1])) * System.Convert.ToDouble(values[2])
                        + System.Convert.ToDouble(values[1]));  
                }
            }
            return Binding.DoNothing;
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only the first source receives the new value; the rest are left untouched.
            return new object[] { value, Binding.DoNothing, Binding.DoNothing };
        }
        private static class Instancer
        {
            internal static readonly DevExpressMeterScalePositionMultiConverter _Instance = new DevExpressMeterScalePositionMultiConverter();
        }
    }
}
