/*
 * Tells whether a bound model implements the installation interface, with a Not instance that
 * returns the opposite answer.
 */
using System;
using System.Windows.Data;

using DalroVio.Audio.Models.Flexa.Interfaces;

namespace DalroVio.Audio.Models.Flexa.Views.Converters
{
    public class ModelIsInstallationModelConverter : IValueConverter
    {
        /// <summary>
        /// Fixed per instance: false for Default, true for Not.
        /// </summary>
        private readonly bool m_invert;

        public static ModelIsInstallationModelConverter Default => Instancer._Instance;

        public static ModelIsInstallationModelConverter Not => Instancer._Not;

        private ModelIsInstallationModelConverter(bool invert)
        {
            m_invert = invert;
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null or unrelated value gives false here, so Default returns false and Not returns
            // true for it.
            var result = value is IAmDesignedForInstallations;
            return m_invert ? !result : result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException("Not implemented");
        }

        private static class Instancer
        {
            /// <summary>
            /// Both instances are created once and shared by every binding that uses them.
            /// </summary>
            internal static readonly ModelIsInstallationModelConverter _Instance = new ModelIsInstallationModelConverter(false);
            internal static readonly ModelIsInstallationModelConverter _Not = new ModelIsInstallationModelConverter(true);
        }
    }
}
