using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Controls.Converters
{
    /// <summary>
    /// Converts a value to <see cref="Boolean"/> or <see cref="System.Windows.Visibility"/> for checking if the object
    /// is not <see langword="null"/>.
    /// </summary>
    public class NotNullToBooleanConverter : IValueConverter
    {
        /// <summary>
        /// Swaps the null and non-null outcomes.
        /// </summary>
        private readonly bool m_invert;
        /// <summary>
        /// Selects Visibility output instead of bool.
        /// </summary>
        private bool m_visibility;

        public static NotNullToBooleanConverter Default => Instancer._Instance;
        /// <summary>
        /// True when the value is null.
        /// </summary>
        public static NotNullToBooleanConverter Inverse => Instancer._Inverse;
        /// <summary>
        /// Non-null gives Visible and null gives Collapsed.
        /// </summary>
        public static NotNullToBooleanConverter Visibility => Instancer._Visibility;
        /// <summary>
        /// Null gives Visible and non-null gives Collapsed.
        /// </summary>
        public static NotNullToBooleanConverter InverseVisibility => Instancer._InverseVisibility;

        private static class Instancer
        {
            internal static readonly NotNullToBooleanConverter _Instance = new NotNullToBooleanConverter(false, false);

            internal static readonly NotNullToBooleanConverter _Inverse = new NotNullToBooleanConverter(true, false);

            internal static readonly NotNullToBooleanConverter _Visibility = new NotNullToBooleanConverter(false, true);

            internal static readonly NotNullToBooleanConverter _InverseVisibility = new NotNullToBooleanConverter(true, true);
        }

        private NotNullToBooleanConverter(bool invert, bool visibility = false)
        {
            m_invert = invert;
            m_visibility = visibility;
        }

        /// <summary>
        /// Converts a value into a <see cref="Boolean"/> or a <see cref="System.Windows.Visibility"/> telling whether it is not <see langword="null"/>.
        /// </summary>
        /// <remarks>The <paramref name="parameter"/> parameter is not used.
        /// If the value is <see cref="DependencyProperty.UnsetValue"/> it is treated as not <see langword="null"/>.
        /// </remarks>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a null reference counts as null, so UnsetValue produces the non-null result.
            if (m_visibility)
            {
                if (m_invert)
                {
                    return value is null ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                }
                return value is null ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
            }
            if (m_invert)
            {
              return value is null;
            }
            return value is not null;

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
            throw new NotImplementedException();
        }
    }
}
