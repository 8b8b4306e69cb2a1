using System.Globalization;

namespace DalroVio.Globalization.Extensions
{
    public static class StringFormatExtensions
    {
        /// <summary>
        /// Formats the text with the invariant culture, so numbers and dates read the same on
        /// every machine.
        /// </summary>
        public static string FormatInvariant(this string format, params object[] args)
        {
            return string.Format(CultureInfo.InvariantCulture, format, args);
        }
    }
}
