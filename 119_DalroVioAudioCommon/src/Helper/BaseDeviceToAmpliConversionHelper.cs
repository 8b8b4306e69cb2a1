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
