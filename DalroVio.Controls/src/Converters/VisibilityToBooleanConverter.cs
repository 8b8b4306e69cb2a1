using System;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Controls.Converters
{
    /// <summary>
    /// Converts between a <see cref="Visibility"/> and a flag telling whether it is visible.
    /// <see cref="DefaultBooleanToVisibility"/> goes from the flag to the visibility: true gives
    /// Visible, false Collapsed.
    /// </summary>
    public class VisibilityToBooleanConverter : IValueConverter
    {
        private static class BooleanToVisibilityInstancer
        {
            internal static readonly VisibilityToBooleanConverter _Instance = new VisibilityToBooleanConverter();
        }

        public static VisibilityToBooleanConverter DefaultBooleanToVisibility => BooleanToVisibilityInstancer._Instance;

        private VisibilityToBooleanConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is bool))
                return Binding.DoNothing;
            return (bool)value ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is Visibility))
                return Binding.DoNothing;
            return (Visibility)value == Visibility.Visible;
        }
    }
}
