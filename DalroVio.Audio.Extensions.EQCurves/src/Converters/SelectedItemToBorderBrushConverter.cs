using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace DalroVio.Audio.Extensions.EQCurves.Converters
{
    /// <summary>
    /// Converter used to decide which border brush is applied to a 
    /// list of linked eq seleted item.
    /// </summary>
    [ValueConversion(typeof(String[]), typeof(Brush))]
    public class SelectedItemToBorderBrushConverter : IMultiValueConverter
    {
        private static class Instancer
        {
            internal static readonly SelectedItemToBorderBrushConverter _Instance = new SelectedItemToBorderBrushConverter();
        }

        /// <summary>
        /// Converter used to decide which border brush is applied to a 
        /// list of linked eq selected item.
        /// </summary>
        public static SelectedItemToBorderBrushConverter Default
        {
            get { return Instancer._Instance; }
        }

        /// <summary>
        /// Converts a value. 
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value.If the method returns null, the valid null value is used.
        /// </returns>
        public Object Convert(Object[] value, Type targetType, Object parameter, CultureInfo culture)
        {
            // Exactly two bound values are expected: the item and the selected item. Any other
            // count leaves the brush unchanged.
            if (value.Length != 2)
            {
                return Binding.DoNothing;
            }
            // The two values are compared by reference as objects, so boxed value types are never
            // equal; strings match only when they are the same instance.
            if (value[0] != value[1])
            {
                return Brushes.Transparent;
            }
            return Brushes.White;
        }

        /// <summary>
        /// Converts a value. 
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetTypes">The types to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value.If the method returns null, the valid null value is used.
        /// </returns>
        public Object[] ConvertBack(Object value, Type[] targetTypes, Object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
