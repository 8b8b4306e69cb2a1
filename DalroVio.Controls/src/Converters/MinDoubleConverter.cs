using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

using DalroVio.Extensions;

namespace DalroVio.Controls.Converters
{
    /// <summary>
    /// Multi-binding converter that yields the smallest numeric input once every bound value has
    /// loaded.
    /// </summary>
    public class MinDoubleConverter : IMultiValueConverter
    {
        public static MinDoubleConverter Default => Instancer._Instance;
        
        private static class Instancer
        {
            internal static readonly MinDoubleConverter _Instance = new MinDoubleConverter();
        }

        /// <summary>
        /// Returns the minimal value between several <see cref="double"/> values when all the given values 
        /// does not represent a non-fully loaded elements (<see cref="Binding.DoNothing"/> or <see cref="DependencyProperty.UnsetValue"/>).
        /// </summary>
        /// <param name="values">Values to compare.</param>
        /// <param name="targetType">Type of the binding target property.</param>
        /// <param name="parameter">A converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter. This is not implemented.</param>
        /// <returns>
        /// A <see cref="double"/> representing the minimum value or <see cref="Binding.DoNothing"/> if any of the given <paramref name="values"/>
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
            // DoNothing instead of double.MaxValue.
            var containsUnloaded = true;
            var minValue = double.MaxValue;
            for (int i = 0; i < values.Length; i++)
            {
                // Non-convertible values other than the unset markers are skipped.
                if (values[i].TryConvertTo(out double value))
                {
                    containsUnloaded = false;
                    minValue = Math.Min(minValue, value);
                }
                else if (Binding.DoNothing.Equals(values[i]) || DependencyProperty.UnsetValue.Equals(values[i]))
                {
                    // One unset input cancels the whole result, whatever numbers came before it.
                    containsUnloaded = true;
                    break;
                }
            }
            if (!containsUnloaded)
            {
                return minValue;
            }
            return Binding.DoNothing;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, 
                                    CultureInfo culture)
        {
	        throw new NotImplementedException();
        }
    }
}
