using System;
using System.Windows;
using System.Windows.Data;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Audio.Features.PresetManager.Localization;

namespace DalroVio.Audio.Features.PresetManager.Converters
{
    #region Classes

    /// <summary>
    /// Converts the last import source string into the appropriate localization key.
    /// </summary>
    public class LastImportSourceToKeyConverter : IValueConverter
    {
        #region Static Properties

        /// <summary>
        /// The default <see cref="LastImportSourceToKeyConverter"/> instance.
        /// </summary>
        /// <remarks>The default instance will be instantiated as the static property Default is accessed for the first time.</remarks>
        public static LastImportSourceToKeyConverter Default
        {
            get { return LastImportSourceToKeyConverter.Instancer._Instance; }
        }

        #endregion

        #region Methods
        
        /// <summary>
        /// Returns a localization key, not display text. Null, empty or non-string values map to
        /// None. Any other string selects LastImportSourceFormat; the string itself is not passed
        /// on.
        /// </summary>
        public object Convert(object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            string inString = value as string;
            if (string.IsNullOrEmpty(inString))
            {
                return TextKeys.None;
            }
            else
            {
                return TextKeys.LastImportSourceFormat;
            }
        }
        
        /// <summary>
        /// One-way converter; writing back always throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Unable to perform backwards conversion between a localization key and an import source");
        }

        #endregion

        #region Private Static Classes

        private static class Instancer
        {
            #region Static Fields

            internal static readonly LastImportSourceToKeyConverter _Instance = new LastImportSourceToKeyConverter();

            #endregion
        }

        #endregion
    }

    #endregion
}
