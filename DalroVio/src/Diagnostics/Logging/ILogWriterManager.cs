using System.Collections.Generic;

namespace DalroVio.Diagnostics.Logging;

/// <summary>
/// Interface representing a way for managing multiple log writers
/// </summary>
public interface ILogWriterManager
{
    /// <summary>
    /// Gets or sets the global filters to apply to any messages logged through here.
    /// </summary>
    LogMessageFilter GlobalFilter { get; set; }

    /// <summary>
    /// Gets the collection of log writers
    /// </summary>
    IEnumerable<ILogWriter> Writers { get; }

    /// <summary>
    /// Adds a log writer in the collection in the ogDefault group
    /// </summary>
    /// <param name="writer">The writer to add.</param>
    /// <returns>True if the writer was added, false otherwise. The same instance cannot be cheched in multiple groups and will just be ignored if tried to.</returns>
    bool Add(ILogWriter writer);

    /// <summary>
    /// Adds a log writers in the collection into the group specified
    /// </summary>
    /// <param name="groupKey">The group key to add the writer into. Can be any object, if group doesn't exist, it will be created.</param>
    /// <param name="writer">The writer to add</param>
    /// <returns>True if the writer was added, false otherwise. The same instance cannot be cheched in multiple groups and will just be ignored if tried to.</returns>
    bool Add(object groupKey, ILogWriter writer);

    /// <summary>
    /// Removes the specified log writer from any group that it is in
    /// </summary>
    /// <param name="writer">The writer to remove.</param>
    /// <returns>True if the writer was removed, false otherwise.</returns>
    bool Remove(ILogWriter writer);

    /// <summary>
    /// Removes all log writers that matches the specified match
    /// </summary>
    /// <param name="match">The matching delegate to use.</param>
    /// <returns>Number of writers removed.</returns>
    int RemoveAll(System.Predicate<ILogWriter> match = null);

    /// <summary>
    /// Writes messages into available log writers
    /// </summary>
    /// <param name="type">Type of message.</param>
    /// <param name="text">Text to send in message.</param>
    void Write(LogMessageType type, string text);

    /// <summary>
    /// Writes messages into available log writers filtered by the group specified.
    /// </summary>
    /// <param name="groupKey">The group key.</param>
    /// <param name="type">Type of message.</param>
    /// <param name="text">Text to send in message.</param>
    void Write(object groupKey, LogMessageType type, string text);

    /// <summary>
    /// Writes the messages specified into the available log writers.
    /// </summary>
    /// <param name="message">The messages.</param>
    void Write(LogMessage message);

    /// <summary>
    /// Writes the messages specified into the available log writers filtered by the group specified.
    /// </summary>
    /// <param name="groupKey">The group key.</param>
    /// <param name="message">The messages.</param>
    void Write(object groupKey, LogMessage message);

    /// <summary>
    /// Flushes any remaining messages in the queue.
    /// </summary>
    void Flush();
}
