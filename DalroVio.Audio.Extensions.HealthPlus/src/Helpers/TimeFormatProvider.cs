using System;
using System.Globalization;

namespace DalroVio.Audio.Extensions.HealthPlus.Helpers
{
    /// <summary>
    /// Formats the time axis of the health graphs: a graph value is a date and time as an OLE
    /// Automation date (days since 30 December 1899, <see cref="DateTime.ToOADate"/>). It writes a
    /// value as text in <see cref="FormatDate"/> and reads such text back into a value.
    /// </summary>
    public class TimeFormatProvider : IFormatProvider, ICustomFormatter
    {
        public const string DEFAULT_FORMAT_DATE = "yyyy-MM-dd HH:mm:ss";

        /// <summary>The date and time format of the axis' text.</summary>
        public string FormatDate { get; set; } = DEFAULT_FORMAT_DATE;

        public object GetFormat(Type formatType)
        {
            return formatType == typeof(ICustomFormatter) ? this : null;
        }

        /// <summary>
        /// Writes a graph value (a number) as a date in <paramref name="format"/>, or in
        /// <see cref="FormatDate"/> when no format is given; anything else is written as it is.
        /// </summary>
        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            if (arg is IConvertible convertible && arg is not string)
            {
                var value = convertible.ToDouble(CultureInfo.InvariantCulture);
                return DateTime.FromOADate(value).ToString(string.IsNullOrEmpty(format) ? FormatDate : format, CultureInfo.CurrentCulture);
            }

            return arg?.ToString() ?? string.Empty;
        }

        /// <summary>Reads text written in <see cref="FormatDate"/> back into a graph value.</summary>
        public double FormatBack(string text)
        {
            return DateTime.ParseExact(text, FormatDate, CultureInfo.CurrentCulture, DateTimeStyles.None).ToOADate();
        }
    }
}
