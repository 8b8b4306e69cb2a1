/*
 * Converts a button set into a Visibility so that a message box view shows only the buttons that
 * set offers. The converter parameter names the result a given button produces, and Supports on
 * the set decides whether that result is available. A single shared instance is exposed through
 * Default.
 */
using System;
using System.Windows;
using System.Windows.Data;

using DalroVio.Extensions;
using DalroVio.MVVM.Windows.MessageBoxes;

namespace Armonia.UI.Views.MessageBox.Converters
{
    [ValueConversion(typeof(AdvancedMessageBoxButton), typeof(Visibility), ParameterType = typeof(MessageBoxResult))]
    public class AdvancedMessageBoxButtonToVisibilityConverter : System.Windows.Data.IValueConverter
    {
        public static AdvancedMessageBoxButtonToVisibilityConverter Default => Instancer._Instance;

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value.TryConvertTo(out AdvancedMessageBoxButton source))
            {
                // A missing or unconvertible parameter falls back to OK, so that button shows
                // whenever the set supports OK, as with Ok or OkCancel.
                if (!parameter.TryConvertTo(out AdvancedMessageBoxResult result))
                    result = AdvancedMessageBoxResult.OK;

                // For example, with source OkCancel and the parameter naming OK, the button is
                // Visible if Supports reports that OkCancel contains OK, and Collapsed otherwise.
                return source.Supports(result) ? Visibility.Visible : Visibility.Collapsed;
            }
            // When the value is not a button set, Binding.DoNothing leaves the target's current
            // Visibility unchanged.
            return System.Windows.Data.Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return new InvalidOperationException(string.Format("Unable to perform conversion from {0} to {1}", value == null ? "null" : value.GetType().ToString(), targetType));
        }

        private static class Instancer
        {
            internal static readonly AdvancedMessageBoxButtonToVisibilityConverter _Instance = new AdvancedMessageBoxButtonToVisibilityConverter();
        }
    }
}
