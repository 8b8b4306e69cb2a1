using DalroVio.Globalization;
using DalroVio.SpeakerPreset.Enums;
using System.Collections.Generic;

namespace DalroVio.SpeakerPreset
{
    /// <summary>
    /// Things shared by the speaker preset (.spk) file handling: typed preset values and the
    /// handling of values stored in double quotes.
    /// </summary>
    public static class SpeakerV2Common
    {
        /// <summary>
        /// A preset value with its native type and unit measure.
        /// </summary>
        public sealed record PresetValue(SpeakerPresetNativeValueType ValueType, object Value, UnitMeasure UnitMeasure);

        /// <summary>
        /// A status string both starts and ends with a double quote, e.g. "\"abc\"". A null input
        /// gives false.
        /// </summary>
        public static bool IsStatusString(string str) => str != null && str.StartsWith("\"") && str.EndsWith("\"");

        /// <summary>
        /// Strips one quote from each end of a status string: "\"abc\"" gives abc. Other strings,
        /// and null, come back unchanged.
        /// </summary>
        public static string Normalize(string str) => IsStatusString(str) ? str.Substring(1, str.Length - 2) : str;

        /// <summary>
        /// The most ways a speaker preset describes.
        /// </summary>
        public const int MAX_SPK_WAYS = 16;

        /// <summary>
        /// The default speaker configuration: every way index, space separated ("0 1 ... 15").
        /// </summary>
        public static readonly string MAX_DEFAULT_SPK_CONFIG = string.Join(" ", System.Linq.Enumerable.Range(0, MAX_SPK_WAYS));

        /// <summary>
        /// Characters that split the key=value;... text of status files and device names, written as
        /// Java-style unicode escapes.
        /// </summary>
        private static readonly char[] m_splitChars = { ';', '=', '"', '/', '\\', ':', '.', '|', '*', '?', '<', '>' };

        /// <summary>
        /// Writes each splitting character and each character outside printable ASCII as a
        /// Java-style unicode escape (\uXXXX), so the text survives the status format. With
        /// <paramref name="keepIpV4"/> an IPv4 address (its dots) is kept as it is.
        /// </summary>
        public static string ReplaceBadChars(string source, bool keepIpV4)
        {
            if (string.IsNullOrEmpty(source))
            {
                return source;
            }

            if (keepIpV4 && System.Net.IPAddress.TryParse(source, out var address)
                && address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork
                && source.Split('.').Length == 4)
            {
                return source;
            }

            var builder = new System.Text.StringBuilder(source.Length);
            foreach (char c in source)
            {
                if (c < 0x20 || c > 0x7E || System.Array.IndexOf(m_splitChars, c) >= 0)
                {
                    builder.Append("\\u").Append(((int)c).ToString("X4"));
                }
                else
                {
                    builder.Append(c);
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Like TryGetValue, but strips one pair of surrounding quotes from a found value. On a
        /// miss, value is null and the result is false.
        /// </summary>
        public static bool TryGetNormalizedValue(this Dictionary<string, string> spk, string key, out string value)
        {
            if (!spk.TryGetValue(key, out value))
            {
                return false;
            }

            value = Normalize(value);
            return true;
        }
    }
}
