/*
 * Forwards trace output to LogManager as trace messages, one per completed line. Write collects
 * partial text in m_accumulatedWrites until a piece ending with a newline, or a WriteLine call,
 * completes the line, which is then sent with LogManager.WriteTrace and the buffer cleared. Flush
 * sends any leftover partial text the same way, then flushes LogManager.WriterManager. Empty lines
 * are never sent.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Text;

namespace DalroVio.Diagnostics.Logging;

/// <remarks>
/// A TraceListener that forwards trace output to the <see cref="LogManager"/>.
/// </remarks>
public class LogManagerTraceListener : TraceListener
{
    private readonly StringBuilder m_accumulatedWrites = new StringBuilder();

    public override void Flush()
    {
        if(m_accumulatedWrites.Length > 0)
        {
            string pendingNewline = m_accumulatedWrites.ToString();
            m_accumulatedWrites.Clear();

            if(!string.IsNullOrEmpty(pendingNewline))
                LogManager.WriteTrace(pendingNewline);
        }

        LogManager.WriterManager.Flush();

        base.Flush();
    }

    /// <summary>
    /// Null is ignored; a piece ending with the newline goes through WriteLine, so the line sent
    /// keeps that trailing newline.
    /// </summary>
    public override void Write(string message)
    {
        if(message == null)
            return;

        // A message ending with a newline completes the line accumulated so far.
        if(message.EndsWith(Environment.NewLine, StringComparison.Ordinal))
            WriteLine(message);
        else
            m_accumulatedWrites.Append(message);
    }

    public override void WriteLine(string message)
    {
        m_accumulatedWrites.Append(message);

        string line = m_accumulatedWrites.ToString();
        m_accumulatedWrites.Clear();

        if(!string.IsNullOrEmpty(line))
            LogManager.WriteTrace(line);
    }
}
