/*
 * Limits a string to a maximum length, then optionally upper-cases and trims it.
 */
using System;

namespace DalroVio.Generic
{
    public class StringValueCoercer : ValueCoercer<string>
    {
        readonly int m_maxCharsLength;
        readonly bool m_forceUpperCase;
        readonly bool m_trim;

        public StringValueCoercer(int maxCharsLength = int.MaxValue, bool forceUpperCase = false, bool trim = false)
        {
            m_maxCharsLength = maxCharsLength;
            m_forceUpperCase = forceUpperCase;
            m_trim = trim;
        }

        public override string Coerce(string value, object parameter)
        {
            // A null input, an empty input or a non-positive length all yield an empty string,
            // never null.
            if (string.IsNullOrEmpty(value) || m_maxCharsLength <= 0)
                return string.Empty;

            // Truncation happens before trimming, so the result can be shorter than the limit:
            // with limit 5, "  abcdef" becomes "  abc" and then "abc".
            var resultValue = value.Substring(0, Math.Min(m_maxCharsLength, value.Length));

            if (m_forceUpperCase)
				resultValue = resultValue.ToUpper();

            if (m_trim)
				resultValue = resultValue.Trim();

            return resultValue;
        }
    }
}
