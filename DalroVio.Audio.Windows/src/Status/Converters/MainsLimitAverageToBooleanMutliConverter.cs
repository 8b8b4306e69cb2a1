/*
 * A WPF multi-binding converter. It returns true when an instantaneous reading lies outside a ±15%
 * band around a threshold that the second bound value selects. A single shared instance is exposed
 * as Default.
 */
using System;
using System.Windows.Data;

namespace DalroVio.Audio.Windows.Status.Converters
{

    public class MainsLimitAverageToBooleanMutliConverter : IMultiValueConverter
    {

        /// <summary>
        /// The nested holder class keeps the only instance, because the constructor is private.
        /// </summary>
        private static class Instancer
        {
            internal static readonly MainsLimitAverageToBooleanMutliConverter _Instance = new MainsLimitAverageToBooleanMutliConverter();
        }

        public static MainsLimitAverageToBooleanMutliConverter Default
        {
            get { return Instancer._Instance; }
        }

        private MainsLimitAverageToBooleanMutliConverter() { }

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Values must be boxed as double, int, double and double exactly. Anything else,
            // including DependencyProperty.UnsetValue while the bindings settle, returns
            // Binding.DoNothing, so the target keeps its current value.
            if (values.Length < 4 || !(values[0] is double) || !(values[1] is int) || !(values[2] is double) || !(values[3] is double))
                return Binding.DoNothing;

            var instantValue = (double)values[0];
            var mainsis = (int)values[1];
            var upperThreshold = (double)values[2];
            var lowerThreshold = (double)values[3];

            double currentThreshold;

            // A value of 1 selects the upper threshold and 3 the lower one; any other value
            // returns true without checking the reading.
            switch (mainsis)
            {
                case 1:
                    currentThreshold = upperThreshold;
                    break;
                case 3:
                    currentThreshold = lowerThreshold;
                    break;
                default:
                    return true;
            }

            // With a threshold of 200, the uncertainty is 30 and the band runs from 170 to 230, so
            // a reading of 240 gives true and 200 gives false.
            var uncertainty = (currentThreshold / 100.0) * 15.0;
            var thresUpper = currentThreshold + uncertainty;
            var thresLower = currentThreshold - uncertainty;

            return instantValue > thresUpper || instantValue < thresLower;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // The binding is one-way, because a single boolean cannot be turned back into four
            // inputs.
            throw new NotSupportedException("Unable to convert back the result of the boolean operation to the operation inputs");
        }
    }
}
