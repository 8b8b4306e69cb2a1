using System;
using System.Collections;
using System.Globalization;
using System.Text;

namespace DalroVio.Audio.Common.Helper
{
    /// <summary>
    /// Formats values into the text form the device expects, with invariant culture so the decimal
    /// separator is always '.'.
    /// </summary>
    public class BaseDeviceToAmpliConversionHelper
    {
        /// <summary>
        /// Up to ten decimals with trailing zeros dropped; for example, 2.50 becomes "2.5".
        /// </summary>
        public static readonly string FLOAT_FORMAT = "0.##########";

        /// <summary>
        /// Characters that split the key;value text of status and speaker files, and those a file name may not hold.
        /// </summary>
        private static readonly char[] m_badChars = { ';', '=', '"', '/', '\\', ':', '.', '|', '*', '?', '<', '>' };

        /// <summary>
        /// Exporting (<paramref name="isImport"/> false) writes each splitting character and each character outside
        /// printable ASCII as a Java-style unicode escape (\uXXXX); importing turns every such escape back into its
        /// character. A null or empty text comes back as it is.
        /// </summary>
        public static string ReplaceBadChars(string source, bool isImport)
        {
            if (string.IsNullOrEmpty(source))
            {
                return source;
            }

            var builder = new StringBuilder(source.Length);
            for (int i = 0; i < source.Length; i++)
            {
                char c = source[i];
                if (!isImport)
                {
                    if (c < 0x20 || c > 0x7E || Array.IndexOf(m_badChars, c) >= 0)
                        builder.Append("\\u").Append(((int)c).ToString("X4"));
                    else
                        builder.Append(c);
                }
                else if (c == '\\' && i + 5 < source.Length && source[i + 1] == 'u'
                    && int.TryParse(source.Substring(i + 2, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int code))
                {
                    builder.Append((char)code);
                    i += 5;
                }
                else
                {
                    builder.Append(c);
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// An empty collection still produces the prefix and suffix, for example "[]".
        /// </summary>
        protected string ConvertCollectionToDeviceString(ICollection collection, string delimiter = ", ", string prefix = "[", string suffix = "]") 
        {
            var sb = new StringBuilder(prefix);

            int i = 0;

            foreach (var item in collection)
            {
                if (i != 0) sb.Append(delimiter);
                sb.Append(ConvertObjectToDeviceString(item));
                i++;
            }

            sb.Append(suffix);
            return sb.ToString();
        }

        protected virtual string ConvertObjectToDeviceString(object obj)
        {
            string str;

            if (obj == null) str = "NULL";
            else if (obj is ICollection)
                str = ConvertCollectionToDeviceString((ICollection)obj, " ", "", "");
            else if (obj is float)
                str = ((float)obj).ToString(FLOAT_FORMAT, CultureInfo.InvariantCulture);
            else if (obj is double)
                str = ((double)obj).ToString(FLOAT_FORMAT, CultureInfo.InvariantCulture);
            else if (obj is bool)
                str = ((bool)obj ? "1" : "0");
            else if (obj is Enum)
            {
                Type type = Enum.GetUnderlyingType(obj.GetType());
                str = Convert.ChangeType(obj, type).ToString();
            }
            else str = obj.ToString();

            return str;
        }
    }
}
