/*
 * Drops sub-second parts from time spans and formats them through a format provider, by default
 * TimeSpanFormatter.Default.
 */
namespace DalroVio.Extensions;

using DalroVio.Utilities;

public static class TimeSpanExtensions {
    public static TimeSpan RoundToSeconds(this TimeSpan time) {
        // Truncates rather than rounds, e.g. 1.02:03:04.9 becomes 1.02:03:04.
        return new TimeSpan(time.Days, time.Hours, time.Minutes, time.Seconds);
    }

    public static string ToString(this TimeSpan timeSpan, string format) {
        return ToString(timeSpan, TimeSpanFormatter.Default, format);
    }

    public static string ToString(this TimeSpan timeSpan, IFormatProvider provider, string format) {
        // Wraps format into a composite item, e.g. "g" becomes "{0:g}".
        return string.Format(provider, "{" + $"0:{format}" + "}", timeSpan);
    }
}
