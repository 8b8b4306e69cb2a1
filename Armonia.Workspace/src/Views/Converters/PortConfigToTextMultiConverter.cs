/*
 * Turns a port's configuration mode into display text by looking up the numeric mode in a bound
 * table of labels. A "Split - " prefix is added when redundancy is enabled and the mode's label is
 * "Redundant". It takes three bound values: the label table, the mode number and the redundancy
 * flag. Fewer than three values gives an empty string; any other bad input gives "-". A shared
 * instance is exposed through Default.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Collections.Generic;
using System.Text;
using DalroVio.Audio.Common.Enums;

namespace Armonia.Workspace.Views.Converters
{
    /// <summary>
    /// Converter da PortConfigMode a stringa per visualizzazione a schermo
    /// </summary>
    public class PortConfigToTextMultiConverter : IMultiValueConverter
    {
        #region Properties

        /// <summary>
        /// Restituisce l'istanza del converter da utilizzare
        /// </summary>
        public static PortConfigToTextMultiConverter Default
        {
            get { return Instancer._Instance; }
        }

        #endregion

        #region IMultiValueConverter

        /// <inheritdoc cref="IMultiValueConverter.Convert(object[],Type,object,CultureInfo)" />
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length < 3)
            {
                return string.Empty;
            }

            // The table must be a Dictionary<int, string> or a subclass of it; other dictionary
            // types fail the cast and show "-".
            Dictionary<int, string> modeTexts = values[0] as Dictionary<int, string>;
            if (modeTexts == null)
            {
                return "-";
            }

            int mode;
            object val = values[1];
            // The mode and the flag are unboxed only after an exact type check, so a boxed long or
            // a null value shows "-".
            if (val is int)
            {
                mode = (int)val;
            }
            else
            {
                return "-";
            }

            bool isRedundantEnabled = false;
            val = values[2];
            if (val is bool)
            {
                isRedundantEnabled = (bool)val;
            }
            else
            {
                return "-";
            }

            string text;
            // Modes with no entry in the table show "-".
            bool isTextLoaded = modeTexts.TryGetValue(mode, out text);
            if (!isTextLoaded)
            {
                return "-";
            }

            // The match is ordinal and case-sensitive: with the table {2: "Redundant"}, mode 2
            // with flag true gives "Split - Redundant" and with flag false gives "Redundant"; any
            // other label is returned unchanged whatever the flag.
            if (isRedundantEnabled && text == "Redundant")
            {
                return ("Split - " + text);
            }
            else
            {
                return text;
            }

        }

        /// <inheritdoc cref="IMultiValueConverter.ConvertBack" />
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region Nested Types

        private static class Instancer
        {
            #region Fields

            public static readonly PortConfigToTextMultiConverter _Instance = new PortConfigToTextMultiConverter();

            #endregion
        }

        #endregion
    }
}
