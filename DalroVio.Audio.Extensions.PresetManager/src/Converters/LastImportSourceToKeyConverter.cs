using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Data;
using DalroVio.Audio.Extensions.PresetManager.Localization;
using DalroVio.Extensions;

namespace DalroVio.Audio.Extensions.PresetManager.Converters
{
    /// <summary>
    /// <see cref="IValueConverter"/> that converts last import source to a proper localization key
    /// </summary>
    public class LastImportSourceToKeyConverter : IValueConverter
    {
        /// <summary>
        /// Gets the default <see cref="LastImportSourceToKeyConverter"/>
        /// </summary>
        public static LastImportSourceToKeyConverter Default { get { return Instancer._Instance; } }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>A converted value. If the method returns null,
        /// the valid null value is used.</returns>
        public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            // A null value, an empty string or a non-string value all show the "None" key. This
            // function returns the key, not the localized text.
            if (string.IsNullOrEmpty(value as string))
                return TextKeysPresetManger.None.Key;

            // The format key expects the source text to be supplied as its {0} argument elsewhere.
            // This converter returns only the key.
            return TextKeysPresetManger.LastImportSourceFormat.Key;
        }

        /// <summary>
        /// Use is unsupported
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns>Never return a value</returns>
        /// <exception cref="NotSupportedException"></exception>
        public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Unable to perform backwards conversion between a localization key and an import source");
        }

        static class Instancer
        {
            internal static readonly LastImportSourceToKeyConverter _Instance = new LastImportSourceToKeyConverter();
        }
    }
}
