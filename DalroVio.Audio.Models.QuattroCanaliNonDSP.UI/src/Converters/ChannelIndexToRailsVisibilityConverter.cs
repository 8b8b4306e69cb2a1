using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Audio.Models.QuattroCanaliNonDSP.UI.Converters
{
    /// <summary>
    /// Converter used to obtain the visibility of the rails
    /// from the channel index specified.
    /// </summary>
    public class ChannelIndexToRailsVisibilityConverter : IValueConverter
    {
        #region Instance Pattern

        /// <summary>
        /// Gets the default instance.
        /// </summary>
        public static ChannelIndexToRailsVisibilityConverter Default
        {
            get
            {
                // One shared instance; the converter holds no state.
                return Instancer._Instance;
            }
        }

        private static class Instancer
        {
            internal static readonly ChannelIndexToRailsVisibilityConverter _Instance = new ChannelIndexToRailsVisibilityConverter();
        }

        #endregion

        #region Conversions

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value produced by the <b>Binding</b> engine.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value.If the method returns null, the valid null value is used.
        /// A return value of <see cref="T:System.Windows.DependencyProperty"/>.<see cref="F:System.Windows.DependencyProperty.UnsetValue"/> indicates that the converter did not produce a value, and that the binding will use the <see cref="P:System.Windows.Data.BindingBase.FallbackValue"/> if it is available, or else will use the default value.
        /// A return value of <see cref="T:System.Windows.Data.Binding"/>.<see cref="F:System.Windows.Data.Binding.DoNothing"/> indicates that the binding does not transfer the value or use the <see cref="P:System.Windows.Data.BindingBase.FallbackValue"/> or the default value.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Even indexes show the rails, odd ones hide them while keeping their layout space.
            // For example, 0 and 2 show and 1 and 3 hide. The value must be a boxed int, so null
            // throws.
            return ((int)value % 2 == 0
                ? Visibility.Visible
                : Visibility.Hidden);
        }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value.If the method returns null, the valid null value is used.
        /// </returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back from Brush to Channel");
        }

        #endregion
    }
}
