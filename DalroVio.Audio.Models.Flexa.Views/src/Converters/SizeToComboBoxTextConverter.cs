/*
 * Builds the combo box text for a size value by reading its width and height through the shared
 * attribute converters.
 */
using System;
using System.Globalization;
using System.Windows.Data;

using DalroVio.Controls.Converters;

namespace DalroVio.Audio.Models.Flexa.Views.Converters
{
    public class SizeToComboBoxTextConverter : IValueConverter
    {
        public static SizeToComboBoxTextConverter Default => Instancer._Instance;

        private SizeToComboBoxTextConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Both lookups receive the same value, target type, parameter and culture as this
            // call.
            var x = EnumToWidthHeightAttributeConverter.GetWidth.Convert(value, targetType, parameter, culture);
            var y = EnumToWidthHeightAttributeConverter.GetHeight.Convert(value, targetType, parameter, culture);
            // The result has the form "800px * 600px" and is formatted with the current culture,
            // not the culture argument.
            return string.Format("{0}px * {1}px", x, y);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException("Not implemented");
        }

        private static class Instancer
        {
            internal static readonly SizeToComboBoxTextConverter _Instance = new SizeToComboBoxTextConverter();
        }
    }
}
