/*
 * Shows or hides a side-panel section by comparing the selected section name, taken from the bound
 * value, with the section's own name, given as the converter parameter. The name "All" shows every
 * section. A shared instance is exposed through Default, and conversion back is not supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Armonia.Workspace.Views.Converters
{
    /// <summary>
    /// Converter per ottenere la visibilita' di una sezione dipendentemene
    /// dalla sezione di appartenenza sulla side panel.
    /// </summary>
    public class SectionVisibilityConverter : IValueConverter
    {
        #region Properties

        /// <summary>
        /// Restituisce l'istanza da utilizzare
        /// </summary>
        public static SectionVisibilityConverter Default
        {
            get { return Instancer._Instance; }
        }

        #endregion

        #region IValueConverter

        /// <inheritdoc cref="IValueConverter.Convert(object,Type,object,CultureInfo)" />
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Non-string inputs become null, so a missing value together with a missing parameter
            // compare equal and the section is shown.
            string selectedSectionName = value as string;
            string sectionName = parameter as string;

            if (selectedSectionName == "All" || selectedSectionName == sectionName)
            {
                return Visibility.Visible;
            }

            // Collapsed rather than Hidden, so the section takes no layout space; the name match
            // is ordinal and case-sensitive, so "all" does not show every section.
            return Visibility.Collapsed;
        }

        /// <inheritdoc cref="IValueConverter.ConvertBack" />
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region Nested Types

        private static class Instancer
        {
            #region Fields

            public static readonly SectionVisibilityConverter _Instance = new SectionVisibilityConverter();

            #endregion
        }

        #endregion
    }
}
