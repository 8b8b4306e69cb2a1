using System;
using System.Collections.Specialized;

namespace DalroVio;

/// <summary>
/// Weak handlers for <see cref="INotifyCollectionChanged.CollectionChanged"/>: the collection keeps
/// no strong reference to the listener, so a listener that is no longer used can be collected (see
/// <see cref="WeakEventHandler"/>).
/// </summary>
public static class WeakNotifyCollectionChangedEventHandler
{
    /// <summary>
    /// Forwards the CollectionChanged events of <paramref name="source"/> to
    /// <paramref name="forward"/> with <paramref name="listener"/>, for as long as the listener lives
    /// or the token is not deregistered. <paramref name="forward"/> must capture nothing.
    /// </summary>
    public static WeakEventHandlerToken Register<TSource, TListener>(TSource source, TListener listener, Action<TListener, object, NotifyCollectionChangedEventArgs> forward, bool canScheduleAutoPurge = true)
        where TSource : class, INotifyCollectionChanged
        where TListener : class
    {
        return WeakEventHelper.Register<TSource, TListener, NotifyCollectionChangedEventHandler, object, NotifyCollectionChangedEventArgs>(source, listener, startListening, stopListening, forward, canScheduleAutoPurge);
    }

    private static void startListening<TSource>(TSource source, NotifyCollectionChangedEventHandler handler)
        where TSource : INotifyCollectionChanged
    {
        source.CollectionChanged += handler;
    }

    private static void stopListening<TSource>(TSource source, NotifyCollectionChangedEventHandler handler)
        where TSource : INotifyCollectionChanged
    {
        source.CollectionChanged -= handler;
    }
}
