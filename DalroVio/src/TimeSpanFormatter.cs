/*
 * Formats TimeSpan values for composite formatting. GetFormat hands this object back for
 * ICustomFormatter requests, and the public Format then chooses one of up to three '|'-separated
 * patterns by the value's sign and zero. The private Format(string, TimeSpan) walks the chosen
 * pattern, copying literal text and expanding bracketed fields such as [h:00]. Each field goes to
 * Format(StringBuilder, ...): numeric fields use .NET composite formatting, [k] writes a sign, and
 * [c:...] writes text only when EvaluateCondition finds the named components non-zero.
 */
using System;
using System.Text;

namespace DalroVio;

/// <summary>
/// Provides a simple way to print a <see cref="TimeSpan"/>
/// </summary>
/// <remarks>Any exception will be thrown since you are calling String.Format("{0:[d:00].[h:00]:[m:00]:[s:00].[f:000]}", timeSpan)</remarks>
public class TimeSpanFormatter : IFormatProvider, ICustomFormatter
{
    /// <summary>
    /// Gets the <see cref="TimeSpanFormatter"/> default instance
    /// </summary>
    public static TimeSpanFormatter Default => TimeSpanFormatter.Instancer._Instance;

    /// <summary>
    /// The [k] at the start is the sign. [c:d?.] prints "." only when the day count is non-zero.
    /// </summary>
    private const string TIMESPAN_DEFAULT_FORMAT         = "[k][d:00][c:d?.][h:00]:[m:00]:[s:00].[f:000]";
    /// <summary>
    /// Splits a format into positive, negative and zero patterns, in that order.
    /// </summary>
    private const char   SUBFORMAT_SEPARATOR_CHAR        = '|';
    private const string DEFAULT_SIGN_FORMAT             = "+;-";

    /// <inheritdoc />
    /// <exception cref="System.ArgumentException"><paramref name="arg"/> is not a <see cref="TimeSpan"/></exception>
    public string Format(string format, object arg, IFormatProvider formatProvider)
    {
        // Any non-TimeSpan argument, null included, ends in an ArgumentException rather than a
        // fallback to the argument's own formatting.
        if (!(arg is TimeSpan))
            throw new ArgumentException($"The {typeof(TimeSpanFormatter)} can only format {typeof(TimeSpan)} values", "arg");

        TimeSpan value      = (TimeSpan)arg;
        bool     isNegative = value < TimeSpan.Zero; 

        // A null format falls back to the default pattern. Text after a third '|' is split off but
        // never read, because only indexes 0 to 2 are used.
        string[] formats = (format ?? TIMESPAN_DEFAULT_FORMAT).Split(SUBFORMAT_SEPARATOR_CHAR);
        switch (formats.Length)
        {
            case 1:     // Only one format specified fo both negative and positive values
                // With a single pattern the value keeps its sign, so negative spans show negative
                // components (for example, Hours of -1:30 is -1).
                return Format(formats[0], value);

            case 2:     // Two format specified, one for negative value and one for positive ones.
                // With exactly two patterns, a zero span prints nothing at all.
                if (TimeSpan.Zero == value)
                {
                    return string.Empty;
                }
                else if (isNegative)
                {
                    // The negative pattern receives the negated, positive span, so its fields
                    // print unsigned numbers. Any sign text must be written literally in that
                    // pattern.
                    return Format(formats[1], value.Negate());
                }
                else
                {
                    return Format(formats[0], value);    
                }

            default:    // Three formats is the limit (the third one is for value 0:00)
                if (TimeSpan.Zero == value)
                {
                    // The zero pattern is returned as is. Brackets in it are not expanded.
                    return formats[2];
                }
                if (isNegative)
                {
                    return Format(formats[1], value.Negate());
                }
                else
                {
                    return Format(formats[0], value);    
                }
        }
    }

    /// <inheritdoc />
    public object? GetFormat(Type? formatType)
    {
        // A null formatType makes IsAssignableFrom return false, so the result is null.
        if (typeof(ICustomFormatter).IsAssignableFrom(formatType))
            return this;
        else
            return null;
    }

    /// <summary>
    /// Parses one pattern. For example, "[h:00]:[m:00]" with 1h05m: the '[' at 0 and ']' at 5 give
    /// subLen 6, field 'h' and sub-format "00", producing "01". ':' is then copied as is, and the
    /// second field gives "05", so the result is "01:05".
    /// </summary>
    private string Format(string format, TimeSpan span)
    {
        var result = new StringBuilder();

        // Text outside brackets is copied as is. An unmatched '[' starts a pending sub-part whose
        // text is copied as is once it is abandoned.
        int? formatStart = null;
        int endIndex = 0;
        for (int idx = 0; idx < format.Length; idx++)
        {
            if (format[idx] == '[')      // Start of sub part
            {
                // A second '[' before a ']' abandons the open sub-part. Its text, up to and
                // including this '[', is appended before the new sub-part begins here.
                if (formatStart.HasValue)
                {
                    if (idx > formatStart.Value)
                        result.Append(format, formatStart.Value, idx - formatStart.Value + 1);
                }
                formatStart = idx;
            }
            else if (format[idx] == ']')      // End of sub part
            {
                if (formatStart.HasValue && idx > formatStart.Value)
                {
                    endIndex = idx;
                    // Sub-part lengths: "[d]" is 3 and has no sub-format, and "[]" is 2 and is
                    // rejected below.
                    int subLen = endIndex - formatStart.Value + 1; // (including '[' and ']')

                    if (subLen >= 3)
                    {
                        // The letter right after '[' selects the field. An unknown letter passes
                        // this cast and fails later in the field dispatch with a FormatException.
                        Field field = (Field)(byte)format[formatStart.Value + 1];

                        if (subLen > 3)
                        {
                            // Anything longer than a single letter must use ':' as the second
                            // character. The sub-format is the text between ':' and ']' (subLen -
                            // 4 characters).
                            if (format[formatStart.Value + 2] == ':')
                            {
                                Format(result, field, span, format.Substring(formatStart.Value + 3, subLen - 4));
                            }
                            else
                            {
                                throw new FormatException($"The provided sub-format ({format.Substring(formatStart.Value, endIndex - formatStart.Value + 1)}) is not valid");
                            }
                        }
                        else
                            Format(result, field, span, null);
                    }
                    else
                    {
                        throw new FormatException($"The provided sub-format ({format.Substring(formatStart.Value, endIndex - formatStart.Value + 1)}) is not valid");
                    }

                    // Closing resets the state, so the text that follows is treated as a literal
                    // again.
                    formatStart = null;
                }
                else
                {
                    // A ']' with no open sub-part is copied as a literal.
                    result.Append(format[idx]);
                }
            }
            else if (!formatStart.HasValue)
            {
                // Characters inside an open sub-part are not copied here. They come out either
                // through the field or when the sub-part is abandoned.
                result.Append(format[idx]);
            }
        }

        // A sub-part still open at the end is copied as is; other text was already copied.
        if (formatStart.HasValue)
        {
            result.Append(format, formatStart.Value, format.Length - formatStart.Value);
        }

        return result.ToString();
    }

    /// <summary>
    /// Appends the text for one field. Format is the sub-format after ':', or null when the field
    /// was written as a bare letter.
    /// </summary>
    private void Format(StringBuilder builder, Field field, TimeSpan span, string? format)
    {
        switch (field)
        {
            // Example: "[c:d?.]" gives condition "d" and the single choice ".", so "." is appended
            // only when Days is non-zero. "[c:h?x;y]" appends "x" when Hours is non-zero and "y"
            // otherwise.
            case Field.Conjunction: //c:{condition}?{positive}[";"{negative}]
                int conditionSeparatorIdx = format!.IndexOf('?');
                // The '?' must have a condition before it and text after it. Otherwise the whole
                // sub-format is appended verbatim.
                if (conditionSeparatorIdx > 0 && conditionSeparatorIdx < format.Length - 1)
                {
                    string     condition = format.Substring(0, conditionSeparatorIdx);
                    string[] formats   = format.Substring(conditionSeparatorIdx+1).Split(';');
                    if (formats.Length == 1)
                    {
                        if (EvaluateCondition(condition, span))
                            builder.Append(formats[0]);
                    }
                    else
                    {
                        // When there are three or more choices, only the first two are used.
                        if (EvaluateCondition(condition, span))
                            builder.Append(formats[0]);
                        else
                            builder.Append(formats[1]);
                    }
                }
                else
                {
                    builder.Append(format);
                }

                break;

            // Sign rules by number of ';'-separated parts. With no sub-format, "-" is written only
            // for negatives. With one part, it is written only for negatives. With two, the second
            // is used for negatives, the first for positives, and nothing for zero. With three,
            // the third is written for zero.
            case Field.Sign:    //k:"+;-;0"
                bool negative = span < TimeSpan.Zero;

                if (string.IsNullOrEmpty(format))
                {
                    if (negative)
                        builder.Append('-');
                }
                else
                {
                    string[] signs = format.Split(';');
                    if (signs.Length == 1)      // Only one sign specified, used for negative values
                    {
                        if (negative)
                            builder.Append(signs[0]);
                    }
                    else if (signs.Length == 2)
                    {
                        if (negative)
                            builder.Append(signs[1]);
                        else if (span != TimeSpan.Zero)
                            builder.Append(signs[0]);
                    }
                    else
                    {
                        if (negative)
                            builder.Append(signs[1]);
                        else if (span != TimeSpan.Zero)
                            builder.Append(signs[0]);
                        else
                            builder.Append(signs[2]);
                    }
                }
                break;

            case Field.Days:
                // Component fields are ints, and the sub-format is a .NET numeric format string:
                // "00" on 5 days gives "05".
                builder.AppendFormat(EncapsulateFormat(format), span.Days);
                break;

            case Field.Hours:
                builder.AppendFormat(EncapsulateFormat(format), span.Hours);
                break;

            case Field.Minutes:
                builder.AppendFormat(EncapsulateFormat(format), span.Minutes);
                break;

            case Field.Seconds:
                builder.AppendFormat(EncapsulateFormat(format), span.Seconds);
                break;

            case Field.Milliseconds:
                builder.AppendFormat(EncapsulateFormat(format), span.Milliseconds);
                break;

            case Field.TotalDays:
                // Total fields are doubles and keep fractions. TotalHours of 1h30m is 1.5, so
                // "0.0" gives "1.5" and no sub-format gives "1.5" under the current culture.
                builder.AppendFormat(EncapsulateFormat(format), span.TotalDays);
                break;

            case Field.TotalHours:
                builder.AppendFormat(EncapsulateFormat(format), span.TotalHours);
                break;

            case Field.TotalMinutes:
                builder.AppendFormat(EncapsulateFormat(format), span.TotalMinutes);
                break;

            case Field.TotalSeconds:
                builder.AppendFormat(EncapsulateFormat(format), span.TotalSeconds);
                break;

            case Field.TotalMilliseconds:
                builder.AppendFormat(EncapsulateFormat(format), span.TotalMilliseconds);
                break;

            // This is reached for any letter outside the Field enum, including characters such as
            // digits.
            default:
                throw new FormatException("Invalid field identifier '" + field.ToString() + "'");
        }   
    }

    /// <summary>
    /// Returns true only if every letter in the condition names a component that is non-zero. "dh"
    /// needs both Days and Hours to be non-zero.
    /// </summary>
    private bool EvaluateCondition(string condition, TimeSpan span)
    {
        if (condition.Length > 0)
        {
            for (int i = 0; i < condition.Length; i++)
            {
                Field field = (Field)(byte) condition[i];
    
                switch (field)
                {
                    case Field.Days:
                        if (span.Days == 0)
                            return false;
                        break;
                    case Field.Hours:
                        if (span.Hours == 0)
                            return false;
                        break;
                    case Field.Minutes:
                        if (span.Minutes == 0)
                            return false;
                        break;
                    case Field.Seconds:
                        if (span.Seconds == 0)
                            return false;
                        break;
                    case Field.Milliseconds:
                        if (span.Milliseconds == 0)
                            return false;
                        break;
                    case Field.TotalDays:
                        if (span.TotalDays == 0)
                            return false;
                        break;
                    case Field.TotalHours:
                        if (span.TotalHours == 0)
                            return false;
                        break;
                    case Field.TotalMinutes:
                        if (span.TotalMinutes == 0)
                            return false;
                        break;
                    case Field.TotalSeconds:
                        if (span.TotalSeconds == 0)
                            return false;
                        break;
                    case Field.TotalMilliseconds:
                        if (span.TotalMilliseconds == 0)
                            return false;
                        break;
                    default:
                        // Only numeric field letters are accepted, so 'c' or 'k' in a condition
                        // throws.
                        throw new FormatException("Invalid field identifier '" + condition[i] + "' in conjunction condition");
                }
            }
            
            return true;
        }
        else
        {
            throw new FormatException("The conjunction condition '" + condition + "'is invalid.");
        }
    }

    #region Internal stuffs

    /// <summary>
    /// Wraps a sub-format for AppendFormat: "00" becomes "{0:00}", and null or empty becomes "{0}".
    /// </summary>
    private string EncapsulateFormat(string? format)
    {
        if (string.IsNullOrEmpty(format))
            format = "{0}";
        else
            format = "{0:" + format + "}";
        return format;
    }

    #endregion


    /// <summary>
    /// Field letters are stored as their character codes. Lowercase letters select a single
    /// component of the span, and uppercase letters select the whole span in that unit.
    /// </summary>
    private enum Field : byte
    {
        Conjunction        = (byte) 'c',
        Sign               = (byte) 'k',
        Days               = (byte) 'd',
        Hours              = (byte) 'h',
        Minutes            = (byte) 'm',
        Seconds            = (byte) 's',
        Milliseconds       = (byte) 'f',
        TotalDays          = (byte) 'D',
        TotalHours         = (byte) 'H',
        TotalMinutes       = (byte) 'M',
        TotalSeconds       = (byte) 'S',
        TotalMilliseconds  = (byte) 'F'
    }

    /// <summary>
    /// The nested static class holds the shared instance, which is created when Default is first
    /// read.
    /// </summary>
    private static class Instancer
    {
        internal static readonly TimeSpanFormatter _Instance = new();
    }
}
