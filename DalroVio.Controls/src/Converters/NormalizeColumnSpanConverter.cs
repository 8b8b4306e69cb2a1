using System;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Controls.Converters
{
    /// <summary>
    /// Keeps a column span at 1 or more, since a span must be positive.
    /// </summary>
    public class NormalizeColumnSpanConverter : IValueConverter
    {
        public static NormalizeColumnSpanConverter Default => Instancer._Instance;

        private NormalizeColumnSpanConverter()
        {
        }
        private static class Instancer
        {
            internal static readonly NormalizeColumnSpanConverter _Instance = new NormalizeColumnSpanConverter();
        }

        /// <summary>
        /// Converts a (<see cref="System.Int32"/>)value to its value, or 1 if it is not positive.
        /// </summary>
        /// <param name="value">Value to convert.</param>
        /// <param name="targetType">Type of the binding target property.</param>
        /// <param name="parameter">This parameter is not used.</param>
        /// <param name="culture">This parameter is not used.</param>
        /// <returns>Returns (<see cref="System.Int32"/> if value is a number and positive, 1 if it is a number and not positive,
        /// <see cref="Binding.DoNothing"/> otherwise.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int aIntValue;
            // Boxed ints are taken directly; other values are parsed from their text, so "3" also
            // works.
            if (value is int i)
            {
                aIntValue = i;
            }
            else if (value is null || !int.TryParse(value.ToString(), out aIntValue))
            {
                return Binding.DoNothing;
            }
            // Zero and negative values both become 1; for example -2 gives 1.
            return aIntValue > 0 ? aIntValue : 1;
        }

        /// <summary>
        /// This method is not implemented.
        /// </summary>
        /// <param name="value">This parameter is not used.</param>
        /// <param name="targetType">This parameter is not used.</param>
        /// <param name="parameter">This parameter is not used.</param>
        /// <param name="culture">This parameter is not used.</param>
        /// <returns>This method always throws an exception.</returns>
        /// <exception cref="NotImplementedException">Always.</exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException("Not implemented");
        }
    }
}
