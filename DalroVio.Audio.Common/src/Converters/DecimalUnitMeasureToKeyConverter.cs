/*
 * Builds a localisation resource key from a unit of measure, an optional prefix and a key-type
 * parameter. Convert joins "UNITMEASURE_", the prefix name, the unit name joined into capitalised
 * words by CreateKey, and a suffix taken from the parameter.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using DalroVio.Globalization;

namespace DalroVio.Audio.Common.Converters
{
    [ValueConversion(typeof (DecimalUnitMeasure), typeof (string), ParameterType = typeof (string))]
    public class DecimalUnitMeasureToKeyConverter : IValueConverter
    {
        /// <summary>
        /// Hands out the shared instance held by Instancer, which is a UnitMeasureToKeyConverter
        /// and not an instance of this class.
        /// </summary>
        public static UnitMeasureToKeyConverter Default
        {
            get { return Instancer._Instance; }
        }

        private DecimalUnitMeasurePrefix m_Prefix;

        public DecimalUnitMeasurePrefix Prefix
        {
            get { return m_Prefix; }
            set { m_Prefix = value; }
        }

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var needleUnitMeasure = value as UnitMeasure;
            if (needleUnitMeasure != null)
            {
                var type = parameter as string;
                // A missing or empty parameter selects the "_name" suffix. Any other text is
                // lowercased and given a leading underscore, so "Symbol" becomes "_symbol".
                if (String.IsNullOrEmpty(type))
                {
                    type = "_name";
                }
                else
                {
                    type = "_" + type.ToLower();
                }
                // The prefix enters as its enum name and is left out for None. Example: with
                // Prefix None, Name "meters/second" and parameter "Symbol" the key is
                // UNITMEASURE_MetersSecond_symbol.
                return String.Format("UNITMEASURE_{0}{1}{2}", (m_Prefix != DecimalUnitMeasurePrefix.None) ? m_Prefix.ToString() : string.Empty, CreateKey(needleUnitMeasure.Name), type);
            }
            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Unable back a key to an actual " + typeof (DecimalUnitMeasure).Name + " value");
        }

        #endregion

        private string CreateKey(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return str;
            }
            // Splits on space, slash, backslash and hyphen, and skips the empty tokens that
            // adjacent separators produce. The first character of each token is uppercased and the
            // rest kept, so "sound-pressure level" gives "SoundPressureLevel".
            string[] tokens = str.Split(' ', '/', '\\', '-');
            string ret = string.Empty;
            foreach (string token in tokens)
            {
                if (token.Length == 0)
                {
                    continue;
                }
                ret += ("" + token[0].ToString().ToUpper() + token.Substring(1));
            }
            return ret;
        }

        private static class Instancer
        {
            internal static readonly UnitMeasureToKeyConverter _Instance = new UnitMeasureToKeyConverter();
        }
    }
}
