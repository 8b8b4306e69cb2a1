/*
 * Shows an element only when a bound Orientation equals the orientation passed as the converter
 * parameter. A horizontal and a vertical layout can then share one source value.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace DalroVio.Audio.Extensions.InstallationViews.Converter
{
    public class OrientationToConditionalVisibilityConverter : IValueConverter
    {
        public static OrientationToConditionalVisibilityConverter Default => Instancer._Default;

        private OrientationToConditionalVisibilityConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The parameter must be an actual Orientation value. Text written as a plain
            // ConverterParameter in XAML arrives as a string and gives Binding.DoNothing.
            if (value is not Orientation input || parameter is not Orientation conditional)
                return Binding.DoNothing;

            // Collapsed, not Hidden, so the non-matching element takes no layout space.
            return input == conditional ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();

        private static class Instancer
        {
            public static readonly OrientationToConditionalVisibilityConverter _Default = new OrientationToConditionalVisibilityConverter();
        }
    }
}
