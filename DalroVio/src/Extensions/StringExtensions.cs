#region

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Security;
using System.Text.RegularExpressions;

#endregion

namespace DalroVio.Extensions{
 /// <summary>
 /// String helpers covering typed parsing, removing composite-format text, hex byte parsing,
 /// wildcard matching and matching against lists of values.
 /// </summary>
 public static class StringExtensions
    {
        /// <summary>
        /// Parses a string to the specified type.
        /// </summary>
        /// <typeparam name="T">The type to parse the specified string to.</typeparam>
        /// <param name="str">The string that should be parsed.</param>
        /// <returns>A <typeparamref name="T"/> value representing the string.</returns>
        public static T ParseTo<T>(this string str)
        {
            // Convert.ChangeType needs T to support IConvertible conversion from string. It uses
            // the current culture, so "1,5" and "1.5" parse differently depending on the machine's
            // locale.
            return (T)Convert.ChangeType(str, typeof(T));
        }

        /// <summary>
        /// Parses a string to the specified type.
        /// </summary>
        /// <typeparam name="T">The type to parse the specified string to.</typeparam>
        /// <param name="str">The string that should be parsed.</param>
        /// <param name="provider">The provider which should be used for parsing.</param>
        /// <returns>A <typeparamref name="T"/> value representing the string.</returns>
        public static T ParseTo<T>(this string str, IFormatProvider provider)
        {
            // The provider controls culture-specific parsing, such as the decimal separator, for
            // numeric and date types.
            return (T)Convert.ChangeType(str, typeof(T), provider);
        }

        /// <summary>
        /// Parses a string to the specified type safely.
        /// </summary>
        /// <typeparam name="T">The type to parse the specified string to.</typeparam>
        /// <param name="str">The string that should be parsed.</param>
        /// <param name="value">When parsing was successful, the result.</param>
        /// <returns>True if parsing was successful, else false.</returns>
        public static bool TryParseTo<T>(this string str, [MaybeNullWhen(false)] out T value)
        {
            try
            {
                // Every exception is caught, including format, overflow, invalid cast and
                // null-input failures, so any failure reports false.
                value = str.ParseTo<T>();
                return true;
            }
            catch
            {
                #pragma warning disable CS8601
                // On failure the out value is default(T): null for reference types and zero or
                // false for value types.
                value = default(T);
                #pragma warning restore CS8601
                return false;
            }
        }

        /// <summary>
        /// Parses a string to the specified type safely.
        /// </summary>
        /// <typeparam name="T">The type to parse the specified string to.</typeparam>
        /// <param name="str">The string that should be parsed.</param>
        /// <param name="provider">The provider which should be used for parsing.</param>
        /// <param name="value">When parsing was successful, the result.</param>
        /// <returns>True if parsing was successful, else false.</returns>
        public static bool TryParseTo<T>(this string str, IFormatProvider provider, [MaybeNullWhen(false)] out T value)
        {
            try
            {
                value = str.ParseTo<T>(provider);
                return true;
            }
            catch
            {
                #pragma warning disable CS8601
                value = default(T);
                #pragma warning restore CS8601
                return false;
            }
        }

        /// <summary>
        /// Parses a string to the specified type.
        /// </summary>
        /// <typeparam name="T">The type to parse the specified string to.</typeparam>
        /// <param name="str">The string that should be parsed.</param>
        /// <param name="provider">The format provider.</param>
        /// <returns>
        /// A <typeparamref name="T"/> value representing the string or a default value if the string 
        /// can not be represented by the desired type.
        /// </returns>
        public static T ParseToOrDefault<T>(this string str, IFormatProvider provider)
        {
            T res;
            // The success flag is discarded, so a failed parse and a genuine default value such as
            // "0" for int give the same result.
            str.TryParseTo(provider, out res);
            return res;
        }

        /// <summary>
        /// Parses a string to the specified type.
        /// </summary>
        /// <typeparam name="T">The type to parse the specified string to.</typeparam>
        /// <param name="str">The string that should be parsed.</param>
        /// <returns>
        /// A <typeparamref name="T"/> value representing the string or a default value if the string 
        /// can not be represented by the desired type.
        /// </returns>
        public static T ParseToOrDefault<T>(this string str)
        {
            T res;
            // As with the provider overload, a failure is indistinguishable from a parsed default
            // value.
            str.TryParseTo(out res);
            return res;
        }

        /// <summary>
        /// Removes the specified format from the beginning and the end of the string.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="format">The format.</param>
        /// <returns>The text without the specified format.</returns>
        public static string ToUnformatted(this string text, string format)
        {
            // This passes a null provider. The provider argument is not used by the overload
            // below.
            return ToUnformatted(text, null, format);
        }

        /// <summary>
        /// Removes the specified format from the beginning and the end of the string.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="formatProvider">The format provider.</param>
        /// <param name="format">The format.</param>
        /// <returns>The text without the specified format.</returns>
        public static string ToUnformatted(this string text, IFormatProvider formatProvider, string format)
        {
            // Only the first {...} placeholder in the format is considered. Text outside it is
            // treated as a literal prefix and postfix to strip. For example, with format
            // "T={0:0.0} s", "T=12.5 s" becomes "12.5".
            int start = format.IndexOf('{');
            if (start >= 0)
            {
                int end = format.IndexOf('}', start);
                if (end >= 0)
                {
                    string prefix   = format.Substring(0, start);
                    string postfix  = format.Substring(end + 1);
                    // The prefix and postfix are removed only if they are actually present, so
                    // already-unformatted text passes through unchanged. StartsWith and EndsWith
                    // here use the current culture.
                    if (!string.IsNullOrEmpty(prefix) && text.StartsWith(prefix))
                    {
                        text = text.Substring(prefix.Length);
                    }
                    if (!string.IsNullOrEmpty(postfix) && text.EndsWith(postfix))
                    {
                        text = text.Substring(0, text.Length - postfix.Length);
                    }
                    // The inner placeholder text, for example "0:0.0", is handed on to strip any
                    // custom numeric format literals.
                    return text.removeInnerFormat(format.Substring(start + 1, end - start - 1));
                }
            }
            return text;
        }

        /// <summary>
        /// Removes the first occurrence of a string.
        /// </summary>
        /// <param name="current">The current.</param>
        /// <param name="str">The string which to remove.</param>
        /// <returns>The string without the first occurrence of the specified string.</returns>
        public static string RemoveFirstOccurrence(this string current, string str)
        {
          // The comparison is ordinal, so matching is exact and not affected by culture.
          var index = current.IndexOf(str, StringComparison.Ordinal);
            if (index >= 0)
            {
                // Only the first match is removed. If str is not found, the input string is
                // returned unchanged.
                return current.Substring(0, index) + current.Substring(index + str.Length);
            }
            return current;
        }

        /// <summary>
        /// These are the digit placeholders of custom numeric format strings. The text before the
        /// first one and after the last one is literal decoration.
        /// </summary>
        private static readonly char[] m_placeholders = new[] { '#', '0' };

        /// <summary>
        /// Handles the part after the colon in a placeholder such as "0:0.0 mV". A placeholder
        /// without a format, or with a colon at position 0, leaves the text unchanged.
        /// </summary>
        private static string removeInnerFormat(this string text, string formatString)
        {
            int formatStart = formatString.IndexOf(':');
            if (formatStart > 0)
            {
                // Custom numeric formats may have one section, or three sections separated by ';'
                // for positive, negative and zero. A count of two is not handled and returns the
                // text as is.
                string[] formats = formatString.Substring(formatStart + 1).Split(';');
                if (formats.Length == 1)
                {
                    return text.removeSectionFormat(formats[0]);
                }
                if (formats.Length == 3)
                {
                    // A zero section made only of literal text maps back to "0". Literal-only
                    // positive or negative sections have no number left to recover, so they throw
                    // an exception.
                    if (formats[2].Equals(text)) return "0";
                    if (formats[1].Equals(text) || formats[0].Equals(text))
                        throw new NotSupportedException("The format string '" + formatString + "' cannot be parsed back!");

                    // The sections are tried in order, and the first one whose literals actually
                    // change the text wins. If none match, the text is returned unchanged.
                    for (int i = 0; i < 3; i++)
                    {
                        string res = text.removeSectionFormat(formats[i]);
                        if (!res.Equals(text))
                        {
                            return res;
                        }
                    }

                }
            }
            return text;
        }

        /// <summary>
        /// Converts all characters in the string into whitespace.
        /// </summary>
        /// <param name="current">The string in which all characters should be transformed into whitespaces.</param>
        /// <returns>
        /// A string with the same length as <paramref name="current"/> containing only whitespace characters.
        /// </returns>
        public static string ToWhiteSpaced(this string current)
        {
            // Whitespace characters such as tabs are kept as they are and everything else becomes
            // a space, so the result lines up with the original when printed above or below it.
            var res = string.Empty;
            foreach (var item in current)
	        {
               if (char.IsWhiteSpace(item))
	           {
		          res += item;
	           }else
               { 
		        res += " ";	
	           }
             
            }
            return res;
        }

        private static string removeSectionFormat(this string text, string formatString)
        {
            // Everything before the first '#' or '0' is prefix, and everything after the last one
            // is postfix. For example, "#0.00 V" gives the prefix "" and the postfix " V".
            int start = formatString.IndexOfAny(m_placeholders);
            if (start >= 0)
            {
                int end = formatString.LastIndexOfAny(m_placeholders);
                // end cannot be negative here, because start already found a placeholder. This
                // keeps the Substring bounds valid anyway.
                if (end < 0) end = start;
                string prefix = formatString.Substring(0, start);
                string postfix = formatString.Substring(end + 1);
                if (!string.IsNullOrEmpty(prefix) && text.StartsWith(prefix))
                {
                    text = text.Substring(prefix.Length);
                }
                if (!string.IsNullOrEmpty(postfix) && text.EndsWith(postfix))
                {
                    text = text.Substring(0, text.Length - postfix.Length);
                }
            }
            return text;
        }

        /// <summary>
        /// Parses a string as byte array.
        /// </summary>
        public static Byte[] ParseAsByteArray(this String str)
        {
            // This is the throwing form of TryParseAsByteArray. It throws
            // InvalidOperationException for null, odd-length or non-hex input.
            if (TryParseAsByteArray(str, out Byte[] buffer)) return buffer;
            throw new InvalidOperationException("The string does not represent a valid byte array");
        }

        /// <summary>
        /// Parses a string as byte array safely
        /// </summary>
        /// <param name="str">The string to Parse from</param>
        /// <param name="buffer">The output result in case the method returns true</param>
        /// <returns>True if parsing succeed</returns>
        public static bool TryParseAsByteArray(this String str, [MaybeNullWhen(false)] out Byte[] buffer)
        {
            buffer = null;
            // Leading and trailing whitespace is trimmed before checking the length, and the input
            // must have an even number of hex digits. For example, "0A1" is rejected while " 0A1B
            // " gives { 0x0A, 0x1B }. An empty string gives an empty array.
            if (str == null || (str = str.Trim()).Length % 2 != 0) return false;
            var result = new List<Byte>();
            for (int i = 0; i < (str.Length) - 1; i += 2)
            {
                // Each pair of characters must be valid hex. Inner spaces or separators make the
                // parse fail, and the partial result is discarded.
                if (Byte.TryParse(str.Substring(i, 2), NumberStyles.HexNumber, CultureInfo.CurrentCulture, out byte b))
                {
                    result.Add(b);
                    continue;
                }
                return false;
            }
            buffer = result.ToArray();
            return true;
        }

        /// <summary>
        /// The characters of the string as ASCII bytes, one byte each (characters outside ASCII become '?').
        /// </summary>
        public static byte[] ToByteArray(this string s)
        {
            return System.Text.Encoding.ASCII.GetBytes(s);
        }

        /// <summary>
        /// Parses a string as a hex value
        /// </summary>
        /// <param name="s">The string to be parsed</param>
        /// <returns>A byte array</returns>
        public static byte[] FromHexStringToByteArray(this String s)
        {
            // No validation is done here: an odd length silently drops the last character, and
            // non-hex digits throw FormatException. For example, "ABC" gives { 0xAB }.
            var b = new byte[s.Length / 2];
            for (var i = 0; i < b.Length; i++)
            {
                b[i] = byte.Parse(s.Substring(i * 2, 2), NumberStyles.HexNumber);
            }
            return b;
        }

        /// <summary>
        /// Determines whether a string matches the specified "wildcard pattern", in the same manner
        /// as the <c>like</c> operator in SQL.
        /// <p>In this pattern, "*" will match zero or more of <u>any</u> character, and "?" will match
        /// one of <u>any</u> character.</p>
        /// </summary>
        /// <param name="str">The String to "like" against.</param>
        /// <param name="wildcard">The wildcard pattern, which may contain asterisks and question marks.</param>
        /// <returns>
        /// If the string matches the pattern then <see langword="true"/>; otherwise, <see langword="false"/>.
        /// </returns>
        public static bool Like(this String str, String wildcard)
        {
            // Regex.Escape turns '*' and '?' into "\*" and "\?", which are then replaced by ".*"
            // and ".". All other regex characters stay literal, and the anchors force a match of
            // the whole string.
            var reg = new Regex(
                "^" + Regex.Escape(wildcard).Replace("\\*", ".*").Replace("\\?", ".") + "$",
                RegexOptions.IgnoreCase | RegexOptions.Singleline);
            // A new Regex is built on every call, and a null str throws.
            return reg.IsMatch(str);
        }

        [SecuritySafeCritical]
        public static unsafe int GetOldHashCode(this String str)
        {
            // Pinning the string lets its UTF-16 characters be read two at a time as ints.
            fixed (char* chars = str)
            {
                int hash1 = 352654597;
                int hash2 = hash1;
                int* intPtr = (int*)chars;
                int i = str.Length;
                // Each iteration consumes four characters, as two ints feeding two separate
                // accumulators. A remainder of one or two characters is folded into the first
                // accumulator only.
                for (; i > 2; i -= 4)
                {
                    hash1 = (((hash1 << 5) + hash1) + (hash1 >> 27)) ^ intPtr[0];
                    hash2 = (((hash2 << 5) + hash2) + (hash2 >> 27)) ^ intPtr[1];
                    intPtr += 2;
                }
                if (i > 0)
                {
                    hash1 = (((hash1 << 5) + hash1) + (hash1 >> 27)) ^ intPtr[0];
                }
                // The result is deterministic across runs and processes, unlike string.GetHashCode
                // on .NET Core, which is randomized per process.
                return (hash1 + (hash2 * 1566083941));
            }
        }

        /// <summary>
        /// Determines whether the end of the specified string instance matches any of the strings in an enumeration.
        /// </summary>
        /// <param name="current">The specified string instance.</param>
        /// <param name="comparison">A <see cref="StringComparison"/> value.</param>
        /// <param name="values">The strings to compare.</param>
        /// <returns><c>true</c> if this instance ends with any of the values; otherwise, <c>false</c>.</returns>
        public static bool EndsWithAny(this string current, StringComparison comparison, params string[] values)
        {
            // The params array is forwarded as an IEnumerable so both overloads share one
            // implementation. Passing no values returns false.
            return current.EndsWithAny(comparison, (IEnumerable<string>)values);
        }

        /// <summary>
        /// Determines whether the end of the specified string instance matches any of the strings in a enumeration.
        /// </summary>
        /// <param name="current">The specified string instance.</param>
        /// <param name="comparison">A <see cref="StringComparison"/> value.</param>
        /// <param name="values">The strings to compare.</param>
        /// <returns><c>true</c> if this instance ends with any of the values; otherwise, <c>false</c>.</returns>
        ///<signature><![CDATA[public static bool EndsWithAny(this string current, StringComparison comparison, IEnumerable<string> values)]]></signature>
        public static bool EndsWithAny(this string current, StringComparison comparison, IEnumerable<string> values)
        {
            // Any stops at the first match. An empty string in values always matches, because
            // every string ends with "".
            return values.Any(x => current.EndsWith(x, comparison));
        }

        /// <summary>
        /// Determines whether the beginning of the specified string instance matches any of the strings in an enumeration.
        /// </summary>
        /// <param name="current">The specified string instance.</param>
        /// <param name="comparison">A <see cref="StringComparison"/> value.</param>
        /// <param name="values">The strings to compare.</param>
        /// <returns><c>true</c> if this instance starts with any of the values; otherwise, <c>false</c>.</returns>
        public static bool StartsWithAny(this string current, StringComparison comparison, params string[] values)
        {
            // Passing no values returns false. An empty string in values always matches.
            return current.StartsWithAny(comparison, (IEnumerable<string>)values);
        }

        /// <summary>
        /// Determines whether the start of the specified string instance matches any of the strings in a enumeration.
        /// </summary>
        /// <param name="current">The specified string instance.</param>
        /// <param name="comparison">A <see cref="StringComparison"/> value.</param>
        /// <param name="values">The strings to compare.</param>
        /// <returns><c>true</c> if this instance starts with any of the values; otherwise, <c>false</c>.</returns>
        ///<signature><![CDATA[public static bool StartsWithAny(this string current, StringComparison comparison, IEnumerable<string> values)]]></signature>
        public static bool StartsWithAny(this string current, StringComparison comparison, IEnumerable<string> values)
        {
            // A null entry in values makes StartsWith throw.
            return values.Any(x => current.StartsWith(x, comparison));
        }

        /// <summary>
        /// Determines whether the specified string instance contains any of the strings in an enumeration.
        /// </summary>
        /// <param name="current">The specified string instance.</param>
        /// <param name="comparison">A <see cref="StringComparison"/> value.</param>
        /// <param name="values">The strings to compare.</param>
        /// <returns><c>true</c> if this instance contains any of the values; otherwise, <c>false</c>.</returns>
        public static bool ContainsAny(this string current, StringComparison comparison, params string[] values)
        {
            // Passing no values returns false. An empty string in values always matches.
            return current.ContainsAny(comparison, (IEnumerable<string>)values);
        }

        /// <summary>
        /// Determines whether the specified string instance contains any of the strings in a enumeration.
        /// </summary>
        /// <param name="current">The specified string instance.</param>
        /// <param name="comparison">A <see cref="StringComparison"/> value.</param>
        /// <param name="values">The strings to compare.</param>
        /// <returns><c>true</c> if this instance contains any of the values; otherwise, <c>false</c>.</returns>
        ///<signature><![CDATA[public static bool ContainsAny(this string current, StringComparison comparison, IEnumerable<string> values)]]></signature>
        public static bool ContainsAny(this string current, StringComparison comparison, IEnumerable<string> values)
        {
            // The comparison type applies to each Contains check. For example, OrdinalIgnoreCase
            // matches "ABC" against "b".
            return values.Any(x => current.Contains(x, comparison));
        }

        /// <summary>
        /// Determines whether the specified string instance equals any of the strings in an enumeration.
        /// </summary>
        /// <param name="current">The specified string instance.</param>
        /// <param name="comparison">A <see cref="StringComparison"/> value.</param>
        /// <param name="values">The strings to compare.</param>
        /// <returns><c>true</c> if this instance equals any of the values; otherwise, <c>false</c>.</returns>
        public static bool EqualsAny(this string current, StringComparison comparison, params string[] values)
        {
            // Passing no values returns false.
            return current.EqualsAny(comparison, (IEnumerable<string>)values);
        }

        /// <summary>
        /// Determines whether the specified string instance equals any of the strings in a enumeration.
        /// </summary>
        /// <param name="current">The specified string instance.</param>
        /// <param name="comparison">A <see cref="StringComparison"/> value.</param>
        /// <param name="values">The strings to compare.</param>
        /// <returns><c>true</c> if this instance equals any of the values; otherwise, <c>false</c>.</returns>
        ///<signature><![CDATA[public static bool EqualsAny(this string current, StringComparison comparison, IEnumerable<string> values)]]></signature>
        public static bool EqualsAny(this string current, StringComparison comparison, IEnumerable<string> values)
        {
            // A null entry compares as not equal to a non-null current string, so it does not
            // throw.
            return values.Any(x => current.Equals(x, comparison));
        }

        /// <summary>
        /// Determines whether the specified string instance contains all of the strings in a enumeration.
        /// </summary>
        /// <param name="current">The specified string instance.</param>
        /// <param name="comparison">A <see cref="StringComparison"/> value.</param>
        /// <param name="values">The strings to compare.</param>
        /// <returns><c>true</c> if this instance contains all of the values; otherwise, <c>false</c>.</returns>
        public static bool ContainsAll(this string current, StringComparison comparison, params string[] values)
        {
            return current.ContainsAll(comparison, (IEnumerable<string>)values);
        }

        /// <summary>
        /// Determines whether the specified string instance contains all of the strings in a enumeration.
        /// </summary>
        /// <param name="current">The specified string instance.</param>
        /// <param name="comparison">A <see cref="StringComparison"/> value.</param>
        /// <param name="values">The strings to compare.</param>
        /// <returns><c>true</c> if this instance contains all of the values; otherwise, <c>false</c>.</returns>
        ///<signature><![CDATA[public static bool ContainsAll(this string current, StringComparison comparison, IEnumerable<string> values)]]></signature>
        public static bool ContainsAll(this string current, StringComparison comparison, IEnumerable<string> values)
        {
            return values.All(new Func<string, bool>[] { x => current.Contains(x, comparison) });
        }
    
        /// <summary>
        /// Returns a readable stream over the UTF-8 bytes of the string.
        /// </summary>
        public static System.IO.Stream GetStream(this string current)
        {
            return new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(current), false);
        }

        /// <summary>
        /// True when the assembly name (simple or full, e.g. "Foo.resources, Culture=it") names a
        /// satellite resources assembly.
        /// </summary>
        public static bool IsSatelliteAssembly(this string assemblyName)
        {
            var simpleName = assemblyName.Split(',')[0].Trim();

            return simpleName.EndsWith(".resources", StringComparison.OrdinalIgnoreCase);
        }
}
}
