using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Controls.Converters
{
    /// <summary>
    /// A converter for inverted visibility
    /// </summary>
    public class NotVisibilityConverter : IValueConverter
    {
        public static NotVisibilityConverter Default => Instancer._Instance;

        private NotVisibilityConverter()
        {
        }

        /// <summary>
        /// Converts a <see cref="Visibility"/> to a the opposit <see cref="Visibility"/>
        /// </summary>
        /// <remarks>The <paramref name="parameter"/> parameter becomes the default value if
        /// the target value is <see cref="Visibility.Visible"/> and can be set to <see cref="Visibility.Hidden"/>. The
        /// default value is <see cref="Visibility.Collapsed"/></remarks>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Non-Visibility input, null included, leaves the target unchanged.
            if (value is not Visibility)
            {
                return Binding.DoNothing;
            }
            var visibility = (Visibility)value;
            Visibility oppositeVisibility;
            // Only a real Visibility object is honoured; a string such as "Hidden" written as a
            // XAML parameter is not converted and falls back to Collapsed.
            if (parameter is Visibility)
            {
                oppositeVisibility = (Visibility)parameter;
            }
            else
            {
                oppositeVisibility = Visibility.Collapsed;
            }
            // Hidden and Collapsed both become Visible; only Visible takes the opposite value.
            return visibility == Visibility.Visible ? oppositeVisibility : Visibility.Visible;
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

        static class Instancer
        {
            internal static readonly NotVisibilityConverter _Instance = new NotVisibilityConverter();
        }
    }
}
