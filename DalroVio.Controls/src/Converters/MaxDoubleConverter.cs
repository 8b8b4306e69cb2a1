using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

using DalroVio.Extensions;

namespace DalroVio.Controls.Converters
{
    /// <summary>
    /// Multi-binding converter that yields the largest numeric input once every bound value has
    /// loaded.
    /// </summary>
    public class MaxDoubleConverter : IMultiValueConverter
    {
        public static MaxDoubleConverter Default => Instancer._Instance;
        
        private static class Instancer
        {
            internal static readonly MaxDoubleConverter _Instance = new MaxDoubleConverter();
        }

        /// <summary>
        /// Returns the maximum value between several <see cref="double"/> values when all the given values 
        /// does not represent a non-fully loaded elements (<see cref="Binding.DoNothing"/> or <see cref="DependencyProperty.UnsetValue"/>).
        /// </summary>
        /// <param name="values">Values to compare.</param>
        /// <param name="targetType">Type of the binding target property.</param>
        /// <param name="parameter">A converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter. This is not implemented.</param>
        /// <returns>
        /// A <see cref="double"/> representing the maximum value or <see cref="Binding.DoNothing"/> if any of the given <paramref name="values"/>
        /// represents a non-fully loaded element.
        /// </returns>
        public object Convert(object[] values, Type targetType, object parameter, 
                              CultureInfo culture)
        {
            if (values is null)
            {
                return Binding.DoNothing;
            }
            // Starts as true so that an empty array, or one with no convertible number, yields
            // DoNothing instead of double.MinValue.
            var containsUnloaded = true;
            var maxValue = double.MinValue;
            for (int i = 0; i < values.Length; i++)
            {
                // Values that neither convert nor are unset markers, such as null, are skipped and
                // do not block the result.
                if (values[i].TryConvertTo(out double value))
                {
                    containsUnloaded = false;
                    maxValue = Math.Max(maxValue, value);
                }
                else if (Binding.DoNothing.Equals(values[i]) || DependencyProperty.UnsetValue.Equals(values[i]))
                {
                    // One unset or DoNothing input cancels the whole result, even after numbers
                    // have been seen, because the loop stops here.
                    containsUnloaded = true;
                    break;
                }
            }
            if (!containsUnloaded)
            {
                return maxValue;
            }
            return Binding.DoNothing;
        }

        /// <summary>
        /// Converts back the given value using the provided parameter number of times.
        /// </summary>
        /// <param name="value">Collection of <see cref="double"/> values to compare.</param>
        /// <param name="targetTypes">Array of <see cref="Type"/> objects to convert to. The <see cref="Array.Length"/> of the array determines how many values are returned.</param>
        /// <param name="parameter">Converter parameter to use passed to the binding source.</param>
        /// <param name="culture">The culture to use in the converter. This is not implemented.</param>
        /// <returns>Array of converted values where the converted object value is repeated as many times as the integer number specified by the <paramref name="parameter"/>.</returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter,
                                    CultureInfo culture)

        {
            // The parameter must be a string holding an integer; with "3" the value comes back
            // three times, and with 0 or a negative count the array is empty.
            if (value != null && parameter != null && int.TryParse(parameter as string, out int count))
            {
                var result = new System.Collections.Generic.List<object>();
                for (int i = 0; i < count; i++)
                {
                    result.Add(value);
                }
                return result.ToArray();
            }
            // Without a usable count, a single-element array is returned whatever the number of
            // target types.
            return new []{value};
        }
    }
}
