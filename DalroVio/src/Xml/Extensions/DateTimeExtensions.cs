using System;
using System.Globalization;

namespace DalroVio.Xml.Extensions
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// The round-trip ("o") form, which DateTime.Parse reads back to the same value and kind.
        /// </summary>
        public static string ToRoundtripString(this DateTime dateTime)
        {
            return dateTime.ToString("o", CultureInfo.InvariantCulture);
        }
    }
}
