using System;
using System.Collections.Generic;
using System.Reflection;

namespace DalroVio.Utils;

/// <summary>
/// An event whose subscribers are held weakly: a handler on an instance method does not keep its
/// target alive, and handlers whose target was collected are dropped by a purge that FireEvent
/// schedules when it meets one. Handlers on static methods are held normally.
/// </summary>
public class WeakEventSource<TEventArgs> : WeakEventSourceBase
    where TEventArgs : EventArgs
{
    private readonly List<Entry> m_entries = new();

    /// <summary>
    /// Subscribes or unsubscribes a handler; unsubscribing removes the first matching entry.
    /// </summary>
    public event EventHandler<TEventArgs> Event
    {
        add
        {
            if (value == null) return;

            lock (m_entries)
            {
                foreach (var handler in value.GetInvocationList())
                    m_entries.Add(new Entry((EventHandler<TEventArgs>)handler));
            }
        }
        remove
        {
            if (value == null) return;

            lock (m_entries)
            {
                foreach (var handler in value.GetInvocationList())
                {
                    var index = m_entries.FindIndex(e => e.Matches(handler));

                    if (index >= 0)
                        m_entries.RemoveAt(index);
                }
            }
        }
    }

    /// <summary>
    /// Calls every live handler, in subscription order, outside the lock.
    /// </summary>
    public void FireEvent(object? sender, TEventArgs args)
    {
        Entry[] entries;

        lock (m_entries)
        {
            entries = m_entries.ToArray();
        }

        var hasDeadEntries = false;

        foreach (var entry in entries)
        {
            if (!entry.TryInvoke(sender, args))
                hasDeadEntries = true;
        }

        if (hasDeadEntries)
            ScheduleAutoPurge();
    }

    protected override void Purge()
    {
        lock (m_entries)
        {
            m_entries.RemoveAll(e => !e.IsAlive);
        }
    }

    private sealed class Entry
    {
        private readonly System.WeakReference<object>? m_target;
        private readonly MethodInfo m_method;
        private readonly EventHandler<TEventArgs>? m_staticHandler;

        public Entry(EventHandler<TEventArgs> handler)
        {
            m_method = handler.Method;

            if (handler.Target == null)
                m_staticHandler = handler;
            else
                m_target = new System.WeakReference<object>(handler.Target);
        }

        public bool IsAlive => m_staticHandler != null || m_target!.TryGetTarget(out _);

        public bool Matches(Delegate handler)
        {
            if (handler.Method != m_method)
                return false;

            if (m_staticHandler != null)
                return handler.Target == null;

            return m_target!.TryGetTarget(out var target) && ReferenceEquals(target, handler.Target);
        }

        /// <summary>
        /// Returns false when the target was collected.
        /// </summary>
        public bool TryInvoke(object? sender, TEventArgs args)
        {
            if (m_staticHandler != null)
            {
                m_staticHandler(sender, args);
                return true;
            }

            if (!m_target!.TryGetTarget(out var target))
                return false;

            ((EventHandler<TEventArgs>)Delegate.CreateDelegate(typeof(EventHandler<TEventArgs>), target, m_method))(sender, args);
            return true;
        }
    }
}
