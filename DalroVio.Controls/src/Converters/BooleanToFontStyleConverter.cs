/*
 * Maps a boolean to a font style: true gives the style named by the converter parameter, or italic
 * when none can be read, and false always gives normal. The parameter may be a FontStyle or
 * anything a shared WPF FontStyleConverter accepts, such as the string "Oblique". ConvertBack
 * throws, so the converter works in one direction only.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Controls.Converters
{
    [ValueConversion(typeof(bool), typeof(FontStyle))]
    public class BooleanToFontStyleConverter : IValueConverter
    {
        private static class FontStyleInstancer
        {
            internal static readonly FontStyleConverter _Instance = new FontStyleConverter();
        }
        private static class Instancer
        {
            internal static readonly BooleanToFontStyleConverter _Instance = new BooleanToFontStyleConverter();
        }

        private static FontStyleConverter FontStyleConverter => FontStyleInstancer._Instance;

        public static BooleanToFontStyleConverter Default => Instancer._Instance;

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Input that is not a bool, null included, leaves the target untouched instead of
            // forcing a style.
            if (value == null || !(value is bool))
                return Binding.DoNothing;
            return (bool)value ? GetFontStyle(parameter) : FontStyles.Normal;
        }

        private FontStyle GetFontStyle(object parameter)
        {
            if (parameter != null)
            {
                if (parameter is FontStyle)
                    return (FontStyle)parameter;
                // Conversion exceptions are swallowed, so an unreadable parameter falls through to
                // the italic default instead of breaking the binding.
                if (FontStyleConverter.CanConvertFrom(parameter.GetType()))
                {
                    try
                    {
                        object convertedParam = FontStyleConverter.ConvertFrom(parameter);
                        if (convertedParam != null)
                            return (FontStyle)convertedParam;
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            return FontStyles.Italic;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
