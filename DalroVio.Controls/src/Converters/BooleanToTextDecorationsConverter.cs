/*
 * Shows text decorations for true and none for false, returning null in the false case so the
 * target loses any decoration. The decorations for true come from the converter parameter. It may
 * be a TextDecorationCollection or anything a shared WPF TextDecorationCollectionConverter
 * accepts, such as "Strikethrough". When the parameter is absent or unreadable, the result is
 * underline.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Controls.Converters
{
    [ValueConversion(typeof(bool), typeof(TextDecorationCollection))]
    public class BooleanToTextDecorationsConverter : IValueConverter
    {
        private static class TextDecorationsInstancer
        {
            internal static readonly TextDecorationCollectionConverter _Instance = new TextDecorationCollectionConverter();
        }
        private static class Instancer
        {
            internal static readonly BooleanToTextDecorationsConverter _Instance = new BooleanToTextDecorationsConverter();
        }

        private static TextDecorationCollectionConverter TextDecorationsConverter => TextDecorationsInstancer._Instance;

        public static BooleanToTextDecorationsConverter Default => Instancer._Instance;

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Input that is not a bool leaves the target unchanged, unlike false, which clears the
            // decorations.
            if (value == null || !(value is bool))
                return Binding.DoNothing;
            if (!(bool)value)
                return null;
            return GetTextDecorations(parameter);
        }

        private TextDecorationCollection GetTextDecorations(object parameter)
        {
            if (parameter != null)
            {
                if (parameter is TextDecorationCollection)
                    return (TextDecorationCollection)parameter;
                // Conversion exceptions are caught, so a bad parameter falls back to underline
                // rather than failing the binding.
                if (TextDecorationsConverter.CanConvertFrom(parameter.GetType()))
                {
                    try
                    {
                        object convertedParam = TextDecorationsConverter.ConvertFrom(parameter);
                        if (convertedParam != null)
                            return (TextDecorationCollection)convertedParam;
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            return TextDecorations.Underline;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
