using System;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Audio.Models.QuattroCanaliNonDSP.UI.Converters
{
    /// <summary>
    /// Converter to get the id of a channel from its index.
    /// </summary>
    [ValueConversion(typeof(QuattroCanaliNonDSPChannel), typeof(string))]
    public class ChannelToIdConverter : IValueConverter
    {
        #region Instance Pattern

        /// <summary>
        /// Gets the default instance.
        /// </summary>
        public static ChannelToIdConverter Default
        {
            get
            {
                // One shared instance; the converter holds no state.
                return Instancer._Instance;
            }
        }

        private static class Instancer
        {
            internal static readonly ChannelToIdConverter _Instance = new ChannelToIdConverter();
        }

        #endregion

        #region Conversions

        /// <summary>
        /// Converts a channel into the corresponding <b>Id</b>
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
            // Anything that is not a channel, null included, yields an empty label instead of
            // failing the binding.
            if (value == null || !(value is QuattroCanaliNonDSPChannel))
                return String.Empty;

            // Ids are one-based for display: index 0 shows as "1" and index 3 as "4".
            return (((QuattroCanaliNonDSPChannel)value).Index + 1).ToString();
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
            throw new NotSupportedException("Cannot convert back a channel id to a channel instance");
        }

        #endregion
    }
}
