/*
 * Three interpolated string handlers, one each for the network-trace, warning and trace levels.
 * Each passes every piece of an interpolated string to a LogInterpolatedStringHandler created with
 * its own LogMessageType. When a method takes one of these as a parameter, the compiler builds it
 * from the literal length and the number of holes, then reads isEnabled. It calls AppendLiteral
 * and AppendFormatted in source order only when isEnabled is true. The text is then taken with
 * ToStringAndClear.
 */
using System.Runtime.CompilerServices;
using System.ComponentModel;

namespace DalroVio.Diagnostics.Logging
{
    /// <summary>
    /// Hidden from IntelliSense because the compiler, not user code, builds and fills this handler.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [InterpolatedStringHandler]
    public struct NetworkTraceInterpolatedStringHandler
    {
        private readonly LogInterpolatedStringHandler m_builder;

        public bool IsEnabled => m_builder.IsEnabled;

        /// <summary>
        /// isEnabled comes from the inner builder for NetworkTrace; when it is false the compiler
        /// skips every Append call, so hole expressions are never evaluated.
        /// </summary>
        public NetworkTraceInterpolatedStringHandler(int literalLength, int formattedCount, out bool isEnabled) => 
            m_builder = new LogInterpolatedStringHandler(literalLength, formattedCount, LogMessageType.NetworkTrace, out isEnabled);

        public void AppendFormatted<T>(T value) => m_builder.AppendFormatted(value);

        public void AppendFormatted<T>(T value, string format) => m_builder.AppendFormatted(value, format);

        /// <summary>
        /// The alignment and format overloads follow the C# handler pattern, so a hole such as
        /// {x,10:F2} reaches the builder with both parts.
        /// </summary>
        public void AppendFormatted<T>(T value, int alignment) => m_builder.AppendFormatted(value, alignment);

        public void AppendFormatted<T>(T value, int alignment, string format) => m_builder.AppendFormatted(value, alignment, format);

        public void AppendLiteral(string value) => m_builder.AppendLiteral(value);

        public string ToStringAndClear() => m_builder.ToStringAndClear();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [InterpolatedStringHandler]
    public struct WarningInterpolatedStringHandler
    {
        private readonly LogInterpolatedStringHandler m_builder;

        public bool IsEnabled => m_builder.IsEnabled;

        /// <summary>
        /// Same as the network-trace handler, but the message is tagged Warning.
        /// </summary>
        public WarningInterpolatedStringHandler(int literalLength, int formattedCount, out bool isEnabled) => 
            m_builder = new LogInterpolatedStringHandler(literalLength, formattedCount, LogMessageType.Warning, out isEnabled);

        public void AppendFormatted<T>(T value) => m_builder.AppendFormatted(value);

        public void AppendFormatted<T>(T value, string format) => m_builder.AppendFormatted(value, format);

        public void AppendFormatted<T>(T value, int alignment) => m_builder.AppendFormatted(value, alignment);

        public void AppendFormatted<T>(T value, int alignment, string format) => m_builder.AppendFormatted(value, alignment, format);

        public void AppendLiteral(string value) => m_builder.AppendLiteral(value);

        public string ToStringAndClear() => m_builder.ToStringAndClear();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [InterpolatedStringHandler]
    public struct TraceInterpolatedStringHandler
    {
        private readonly LogInterpolatedStringHandler m_builder;

        public bool IsEnabled => m_builder.IsEnabled;

        /// <summary>
        /// Same again, but the message is tagged Trace.
        /// </summary>
        public TraceInterpolatedStringHandler(int literalLength, int formattedCount, out bool isEnabled) => 
            m_builder = new LogInterpolatedStringHandler(literalLength, formattedCount, LogMessageType.Trace, out isEnabled);

        public void AppendFormatted<T>(T value) => m_builder.AppendFormatted(value);

        public void AppendFormatted<T>(T value, string format) => m_builder.AppendFormatted(value, format);

        public void AppendFormatted<T>(T value, int alignment) => m_builder.AppendFormatted(value, alignment);

        public void AppendFormatted<T>(T value, int alignment, string format) => m_builder.AppendFormatted(value, alignment, format);

        public void AppendLiteral(string value) => m_builder.AppendLiteral(value);

        public string ToStringAndClear() => m_builder.ToStringAndClear();
    }
}
