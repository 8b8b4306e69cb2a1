using System;

namespace DalroVio.Diagnostics.Logging;

/// <summary>
/// Interface for writers that writes messages into another device
/// </summary>
public interface ILogWriter : IDisposable
{
    /// <summary>
    /// Gets or sets the filter applied to messages when they want to be written (will not write if they don't have the correct filters)
    /// </summary>
    LogMessageFilter Filter { get; set; }

    /// <summary>
    /// Writes the message specified into the writer
    /// </summary>
    /// <param name="message">The message to log.</param>
    /// <returns>True if the message was parsed, false otherwise</returns>
    bool Write(LogMessage message);

    /// <summary>
    /// Flushes any remaining messages into the logger.
    /// </summary>
    void Flush();

    /// <summary>
    /// Event raised when the messages have been written in the writer
    /// </summary>
    event EventHandler<LogEventArgs> MessageWritten;
}
