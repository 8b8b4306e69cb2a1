using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text;

namespace DalroVio.Diagnostics.Logging;

/// <summary>
///  Builds the text of an interpolated error message, only when error messages are logged.
/// </summary>
[InterpolatedStringHandler, EditorBrowsable(EditorBrowsableState.Never)]
public struct ErrorInterpolatedStringHandler
{
    /// <summary>
    /// Only fixes the message type; all building is done by the wrapped handler.
    /// </summary>
    private readonly LogInterpolatedStringHandler m_builder;

    /// <summary>
    ///   Tells whether the message is being built - it is not when <see cref="LogMessageType.Error"/> messages are not logged.
    /// </summary>
    public bool IsEnabled { get { return m_builder.IsEnabled; } }

    /// <summary>
    /// Initializes a new instance, stating the amount of text already known and the amount of holes.
    /// </summary>
    public ErrorInterpolatedStringHandler(int literalLength, int formattedCount, out bool isEnabled)
    {
        // When isEnabled comes back false, the compiler makes no Append calls and the message is
        // never built.
        m_builder = new LogInterpolatedStringHandler(literalLength, formattedCount, LogMessageType.Error, out isEnabled);
    }

    /// <summary>
    /// Appends a value as text.
    /// </summary>
    public void AppendFormatted<T>(T value) { m_builder.AppendFormatted(value); }
    /// <summary>
    /// Appends a value, formatted with the format given if T is a <see cref="IFormattable"/>
    /// </summary>
    public void AppendFormatted<T>(T value, string format) { m_builder.AppendFormatted(value, format); }
    /// <summary>
    /// Appends a value, padded on the side given by the sign of the alignment up to the number of characters given by its absolute value
    /// </summary>
    public void AppendFormatted<T>(T value, int alignment) { m_builder.AppendFormatted(value, alignment); }
    /// <summary>
    /// Appends a value, formatted as stated for <see cref="AppendFormatted{T}(T, string)"/> and padded as for <see cref="AppendFormatted{T}(T, int)"/>
    /// </summary>
    public void AppendFormatted<T>(T value, int alignment, string format) { m_builder.AppendFormatted(value, alignment, format); }
    /// <summary>
    /// Appends a constant piece of text
    /// </summary>
    public void AppendLiteral(string value) { m_builder.AppendLiteral(value); }

    /// <summary>
    ///   Returns what was appended so far.
    /// </summary>
    public string ToStringAndClear() { return m_builder.ToStringAndClear(); }
}

/// <summary>
///  Builds the text of an interpolated information message, only when information messages are logged.
/// </summary>
[InterpolatedStringHandler, EditorBrowsable(EditorBrowsableState.Never)]
public struct InformationInterpolatedStringHandler
{
    /// <summary>
    /// Only fixes the message type; all building is done by the wrapped handler.
    /// </summary>
    private readonly LogInterpolatedStringHandler m_builder;

    /// <summary>
    ///   Tells whether the message is being built - it is not when <see cref="LogMessageType.Information"/> messages are not logged.
    /// </summary>
    public bool IsEnabled { get { return m_builder.IsEnabled; } }

    /// <summary>
    /// Initializes a new instance, stating the amount of text already known and the amount of holes.
    /// </summary>
    public InformationInterpolatedStringHandler(int literalLength, int formattedCount, out bool isEnabled)
    {
        // When isEnabled comes back false, the compiler makes no Append calls and the message is
        // never built.
        m_builder = new LogInterpolatedStringHandler(literalLength, formattedCount, LogMessageType.Information, out isEnabled);
    }

    /// <summary>
    /// Appends a value as text.
    /// </summary>
    public void AppendFormatted<T>(T value) { m_builder.AppendFormatted(value); }
    /// <summary>
    /// Appends a value, formatted with the format given if T is a <see cref="IFormattable"/>
    /// </summary>
    public void AppendFormatted<T>(T value, string format) { m_builder.AppendFormatted(value, format); }
    /// <summary>
    /// Appends a value, padded on the side given by the sign of the alignment up to the number of characters given by its absolute value
    /// </summary>
    public void AppendFormatted<T>(T value, int alignment) { m_builder.AppendFormatted(value, alignment); }
    /// <summary>
    /// Appends a value, formatted as stated for <see cref="AppendFormatted{T}(T, string)"/> and padded as for <see cref="AppendFormatted{T}(T, int)"/>
    /// </summary>
    public void AppendFormatted<T>(T value, int alignment, string format) { m_builder.AppendFormatted(value, alignment, format); }
    /// <summary>
    /// Appends a constant piece of text
    /// </summary>
    public void AppendLiteral(string value) { m_builder.AppendLiteral(value); }

    /// <summary>
    ///   Returns what was appended so far.
    /// </summary>
    public string ToStringAndClear() { return m_builder.ToStringAndClear(); }
}

/// <summary>
///  Builds the text of an interpolated log message of a given type, only when messages of that type are logged.
/// </summary>
[InterpolatedStringHandler, EditorBrowsable(EditorBrowsableState.Never)]
public readonly struct LogInterpolatedStringHandler
{
    private const int GUESSED_LENGTH_PER_HOLE = 11;             // The very Microsoft choice.
    /// <summary>
    /// Null means disabled. The Append methods use it without a null check, relying on the compiler
    /// not calling them when isEnabled is false. Copies of this struct share the same builder.
    /// </summary>
    private readonly StringBuilder m_builder;

    /// <summary>
    ///   Tells whether the message is being built - it is not when messages of the <see cref="LogMessageType"/> given are not logged.
    /// </summary>
    public bool IsEnabled { get { return m_builder != null; } }

    /// <summary>
    ///   Initializes a new instance, stating the amount of text already known and the amount of holes, and whether messages of the type given are logged; nothing is built when
    /// they are not.
    /// </summary>
    public LogInterpolatedStringHandler(int literalLength, int formattedCount, LogMessageType type, out bool isEnabled)
    {
        // Decided once here; a filter change during building does not affect this message.
        isEnabled = LogManager.Allows(type);
        // Capacity example: 20 literal characters and 2 holes give 20 + 2 * 11 = 42.
        m_builder = isEnabled ? new StringBuilder(literalLength + formattedCount * GUESSED_LENGTH_PER_HOLE) : null;
    }

    private void appendAligned(string text, int alignment)
    {
        // Keeps the length arithmetic below valid for null values.
        if(text == null)
            text = string.Empty;                    // As interpolating a null reference does.

        // Alignment -5 with "abc" gives padding 2 and "abc  "; alignment 5 gives "  abc".
        int padding = (alignment < 0 ? -alignment : alignment) - text.Length;

        // No padding needed when the text already fills the field.
        if(padding <= 0)
        {
            m_builder.Append(text);
            return;
        }

        if(alignment < 0)
            m_builder.Append(text).Append(' ', padding);
        else
            m_builder.Append(' ', padding).Append(text);
    }

    private static string asText<T>(T value, string format)
    {
        // A null provider means the current culture. A format given for a type that is not
        // IFormattable is ignored.
        if(format != null && value is IFormattable stating)
            return stating.ToString(format, null);

        // Yields null for a null value; appending a null string adds nothing, and appendAligned
        // treats it as empty.
        return value?.ToString();
    }

    /// <summary>
    /// Appends a value as text.
    /// </summary>
    public void AppendFormatted<T>(T value) { m_builder.Append(value?.ToString()); }
    /// <summary>
    /// Appends a value, formatted with the format given if T is a <see cref="IFormattable"/>
    /// </summary>
    public void AppendFormatted<T>(T value, string format) { m_builder.Append(asText(value, format)); }
    /// <summary>
    /// Appends a value, padded on the side given by the sign of the alignment up to the number of characters given by its absolute value
    /// </summary>
    public void AppendFormatted<T>(T value, int alignment) { appendAligned(value?.ToString(), alignment); }
    /// <summary>
    /// Appends a value, formatted as stated for <see cref="AppendFormatted{T}(T, string)"/> and padded as for <see cref="AppendFormatted{T}(T, int)"/>
    /// </summary>
    public void AppendFormatted<T>(T value, int alignment, string format) { appendAligned(asText(value, format), alignment); }
    /// <summary>
    /// Appends a constant piece of text
    /// </summary>
    public void AppendLiteral(string value) { m_builder.Append(value); }

    /// <summary>
    ///   Returns what was appended so far, or an empty string when nothing was built.
    /// </summary>
    public string ToStringAndClear() { return m_builder?.ToString() ?? string.Empty; }
}
