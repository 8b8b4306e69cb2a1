using System;
using System.Collections.Generic;
using System.Linq;

namespace DalroVio.Diagnostics.Logging;

/// <summary>
/// Dispatches log messages to the registered writers. A message passes the global filter first,
/// then each writer applies its own filter. Writers can be registered under a group key; a write
/// addressed to a group reaches only the writers of that group.
/// </summary>
public class LogWriterManager : ILogWriterManager
{
    private readonly object m_syncRoot = new();
    private readonly List<KeyValuePair<object, ILogWriter>> m_writers = new();
    private LogMessageFilter m_globalFilter = LogMessageFilter.All;

    public LogMessageFilter GlobalFilter
    {
        get => m_globalFilter;
        set
        {
            if (m_globalFilter == value)
                return;

            m_globalFilter = value;
            OnGlobalFilterChanged(value);
        }
    }

    /// <summary>
    /// Gets a snapshot of the registered writers.
    /// </summary>
    public IEnumerable<ILogWriter> Writers
    {
        get
        {
            lock (m_syncRoot)
                return m_writers.Select(x => x.Value).ToArray();
        }
    }

    /// <summary>
    /// Called after <see cref="GlobalFilter" /> changed.
    /// </summary>
    protected virtual void OnGlobalFilterChanged(LogMessageFilter newValue)
    {
    }

    public bool Add(ILogWriter writer) => Add(null, writer);

    /// <summary>
    /// Registers the writer under the group key; false when the writer is already registered.
    /// </summary>
    public bool Add(object groupKey, ILogWriter writer)
    {
        if (writer == null) throw new ArgumentNullException(nameof(writer));

        lock (m_syncRoot)
        {
            if (m_writers.Any(x => ReferenceEquals(x.Value, writer)))
                return false;

            m_writers.Add(new KeyValuePair<object, ILogWriter>(groupKey, writer));
            return true;
        }
    }

    public bool Remove(ILogWriter writer)
    {
        lock (m_syncRoot)
            return m_writers.RemoveAll(x => ReferenceEquals(x.Value, writer)) > 0;
    }

    /// <summary>
    /// Removes the writers that match, or every writer when no predicate is given.
    /// </summary>
    public int RemoveAll(Predicate<ILogWriter> match = null)
    {
        lock (m_syncRoot)
            return m_writers.RemoveAll(x => match == null || match(x.Value));
    }

    public void Write(LogMessageType type, string text) => Write(new LogMessage(DateTime.Now, type, text));

    public void Write(object groupKey, LogMessageType type, string text) => Write(groupKey, new LogMessage(DateTime.Now, type, text));

    public void Write(LogMessage message) => write(message, _ => true);

    public void Write(object groupKey, LogMessage message) => write(message, key => Equals(key, groupKey));

    public void Flush()
    {
        foreach (var writer in Writers)
            writer.Flush();
    }

    private void write(LogMessage message, Func<object, bool> groupMatch)
    {
        if (!GlobalFilter.Allows(message.Type))
            return;

        ILogWriter[] writers;

        lock (m_syncRoot)
            writers = m_writers.Where(x => groupMatch(x.Key)).Select(x => x.Value).ToArray();

        foreach (var writer in writers)
            writer.Write(message);
    }
}
