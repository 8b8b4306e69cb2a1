/*
 * Builds a localization key string, not the localized text itself, from a bound unit measure. The
 * key is a fixed UNITMEASURE_ start, then the optional Prefix enum name, then the unit name joined
 * into capitalised words by CreateKey, then a suffix chosen by the converter parameter. Values
 * that are not a UnitMeasure leave the target unchanged, and there is no conversion back.
 */
using DalroVio.Audio.Common.Localization;
using DalroVio.Globalization;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Animation;

namespace DalroVio.Audio.Common.Windows.Converters
{
    [ValueConversion(typeof(DecimalUnitMeasure), typeof(string), ParameterType = typeof(string))]
    public class DecimalUnitMeasureToKeyConverter : IValueConverter
    {
        #region Static properties
        public static UnitMeasureToKeyConverter Default { get => Instancer._Instance; }
        #endregion

        #region Properties

        /// <summary>
        /// None leaves the prefix out of the key; any other member puts its enum name right after
        /// UNITMEASURE_.
        /// </summary>
        public DecimalUnitMeasurePrefix Prefix { get => m_Prefix; set => m_Prefix = value; }

        #endregion

        #region Fields

        private DecimalUnitMeasurePrefix m_Prefix;

        #endregion

        #region Public methods
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            UnitMeasure unit = value as UnitMeasure;

            if (unit != null)
            {
                string targetValue = parameter as string;

                // The suffix defaults to _name; otherwise it is the parameter lowercased with the
                // current culture. Example with Prefix None, name "sound pressure" and parameter
                // "Symbol": UNITMEASURE_SoundPressure_symbol.
                if (string.IsNullOrEmpty(targetValue))
                {
                    targetValue = "_name";
                }
                else
                {
                    targetValue = "_" + targetValue.ToLower();
                }

                string key = "UNITMEASURE_" + (m_Prefix != DecimalUnitMeasurePrefix.None ? m_Prefix.ToString() : string.Empty) + CreateKey(unit.Name) + targetValue;

                return key;
            }

            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Unable back a key to an actual " + typeof(DecimalUnitMeasure).Name + " value");
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Splits the name on space, slash, backslash and hyphen, then capitalises the first letter
        /// of each part and joins the parts together. Empty parts, as from two separators in a row,
        /// are skipped.
        /// </summary>
        private string CreateKey(string str)
        {
            // A null or empty name is returned as is, so the key then holds only the prefix parts
            // and the suffix.
            if (string.IsNullOrEmpty(str))
            {
                return str;
            }

            string[] parts = str.Split(new char[] { ' ', '/', '\\', '-' }, StringSplitOptions.RemoveEmptyEntries);
            string result = string.Empty;

            foreach (string part in parts)
            {
                // Only the first letter is raised and the rest of each part keeps its case, so
                // "dB-SPL" becomes "DBSPL".
                result += part.Substring(0, 1).ToUpper() + part.Substring(1);
            }

            return result;
        }
        #endregion

        #region Nestec Classes

        private static class Instancer
        {
            #region Static fields and constants

            public static readonly UnitMeasureToKeyConverter _Instance = new UnitMeasureToKeyConverter();

            #endregion
        }

        #endregion
    }
}
