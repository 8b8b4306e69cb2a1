using System;

namespace DalroVio.Extensions
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// Formats with a fixed pattern and 24-hour clock, for example 2024-03-05 14:07:09.250, so
        /// text sorts by time.
        /// </summary>
        public static string ToANSIString(this DateTime dt) => dt.ToString("yyyy-MM-dd HH:mm:ss.fff");
        public static string ToCultureString(this DateTime dt) => dt.ToString();

        /// <summary>
        /// Formats as a file name that sorts by time and holds only characters every file system takes, for example
        /// 2024-03-05_14-07-09.
        /// </summary>
        public static string ToFileNameString(this DateTime dt) => dt.ToString("yyyy-MM-dd_HH-mm-ss", System.Globalization.CultureInfo.InvariantCulture);
    }
}
