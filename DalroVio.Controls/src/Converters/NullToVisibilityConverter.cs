using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Controls.Converters
{
    /// <summary>
    /// Converts a value to a <see cref="Visibility"/> for checking
    /// if the object is <see langword="null"/>.
    /// </summary>
    /// <remarks>Default Visibility.Collapsed, set Visibility.Hidden with parameter "Hidden"</remarks>
    public class NullToVisibilityConverter : IValueConverter
    {
        private readonly bool m_invert;
        public static NullToVisibilityConverter Default => Instancer._Instance;
        public static NullToVisibilityConverter Inverse => Instancer._Inverse;

        private static class Instancer
        {
            internal static readonly NullToVisibilityConverter _Instance = new NullToVisibilityConverter(false);
            internal static readonly NullToVisibilityConverter _Inverse = new NullToVisibilityConverter(true);
        }

        private NullToVisibilityConverter(bool invert)
        {
            m_invert = invert;
        }

        /// <summary>
        /// Converts a value into a <see cref="Visibility"/> depending on whether it is <see langword="null"/> or <see cref="DependencyProperty.UnsetValue"/>.
        /// </summary>
        /// <remarks>The <paramref name="parameter"/> parameter becomes the default value of <c>Visibility.Collapsed</c> and can be set to <c>Visibility.Hidden</c>.</remarks>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Visibility visibleStatus, hiddenStatus;
            // Only the exact text "Hidden", case-sensitive, selects Hidden; anything else means
            // Collapsed.
            var parameterStatus = parameter?.ToString() is "Hidden" ? "Hidden" : "Collapsed";

            // The inverse instance shows the element only when the value is missing.
            if (m_invert)
            {
                visibleStatus = parameterStatus is "Hidden" ? Visibility.Hidden : Visibility.Collapsed;
                hiddenStatus = Visibility.Visible;
            }
            else
            {
                visibleStatus = Visibility.Visible;
                hiddenStatus = parameterStatus is "Hidden" ? Visibility.Hidden : Visibility.Collapsed;
            }
            // UnsetValue is treated the same as null, unlike in NotNullToBooleanConverter.
            return value != null && value != DependencyProperty.UnsetValue 
                                ? visibleStatus
                                : hiddenStatus;
        }

        /// <summary>
        /// This method is not implemented.
        /// </summary>
        /// <param name="value">This parameter is not used.</param>
        /// <param name="targetType">This parameter is not used.</param>
        /// <param name="parameter">This parameter is not used.</param>
        /// <param name="culture">This parameter is not used.</param>
        /// <returns>This method always throws an exception.</returns>
        /// <exception cref="NotSupportedException">Always.</exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back from visibility value to bool");
        }
    }
}
