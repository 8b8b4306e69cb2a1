/*
 * Chooses the localization key for the last import source text. It gives TextKeys.None when there
 * is no source and TextKeys.LastImportSourceFormat otherwise.
 */
using System;
using System.Globalization;
using System.Windows.Data;

using DalroVio.Audio.Features.PresetManager.Localization;

namespace DalroVio.Audio.Features.PresetManager.Converters
{
    public class LastImportSourceToKeyConverter : IValueConverter
    {
        public static LastImportSourceToKeyConverter Default
        {
            get
            {
                return Instancer._Instance;
            }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A non-string value becomes null through the as cast and so counts as no source, just
            // like an empty string.
            string text = value as string;
            if(string.IsNullOrEmpty(text))
            {
                return TextKeys.None;
            }

            // The result is only the key; the source text itself is not part of what is returned.
            return TextKeys.LastImportSourceFormat;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Unable to perform backwards conversion between a localization key and an import source");
        }

        private static class Instancer
        {
            internal static readonly LastImportSourceToKeyConverter _Instance = new LastImportSourceToKeyConverter();
        }
    }
}
