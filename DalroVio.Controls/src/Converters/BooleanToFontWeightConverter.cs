/*
 * Maps a boolean to a font weight: true gives the weight named by the converter parameter, or bold
 * when none can be read, and false always gives normal. The parameter may be a FontWeight or
 * anything a shared WPF FontWeightConverter accepts, such as the string "SemiBold". ConvertBack
 * throws, so the converter works in one direction only.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Controls.Converters
{
    [ValueConversion(typeof(bool), typeof(FontWeight))]
    public class BooleanToFontWeightConverter : IValueConverter
    {
        private static class FontWeightInstancer
        {
            internal static readonly FontWeightConverter _Instance = new FontWeightConverter();
        }
        private static class Instancer
        {
            internal static readonly BooleanToFontWeightConverter _Instance = new BooleanToFontWeightConverter();
        }

        private static FontWeightConverter FontWeightConverter => FontWeightInstancer._Instance;

        public static BooleanToFontWeightConverter Default => Instancer._Instance;

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Input that is not a bool, null included, leaves the target untouched instead of
            // forcing a weight.
            if (value == null || !(value is bool))
                return Binding.DoNothing;
            return (bool)value ? GetFontWeigth(parameter) : FontWeights.Normal;
        }

        private FontWeight GetFontWeigth(object parameter)
        {
            if (parameter != null)
            {
                if (parameter is FontWeight)
                    return (FontWeight)parameter;
                // Conversion exceptions are swallowed, so an unreadable parameter falls through to
                // the bold default instead of breaking the binding.
                if (FontWeightConverter.CanConvertFrom(parameter.GetType()))
                {
                    try
                    {
                        object convertedParam = FontWeightConverter.ConvertFrom(parameter);
                        if (convertedParam != null)
                            return (FontWeight)convertedParam;
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            return FontWeights.Bold;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
