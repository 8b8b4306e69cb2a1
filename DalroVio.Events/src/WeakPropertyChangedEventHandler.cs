using System;
using System.ComponentModel;

namespace DalroVio;

/// <summary>
/// Weak handlers for <see cref="INotifyPropertyChanged.PropertyChanged"/>: the source keeps no
/// strong reference to the listener, so a listener that is no longer used can be collected (see
/// <see cref="WeakEventHandler"/>). A source that does not notify property changes raises nothing
/// to forward.
/// </summary>
public static class WeakPropertyChangedEventHandler
{
    /// <summary>
    /// Forwards the PropertyChanged events of <paramref name="source"/> to <paramref name="forward"/>
    /// with <paramref name="listener"/>, for as long as the listener lives or the token is not
    /// deregistered. <paramref name="forward"/> must capture nothing.
    /// </summary>
    public static WeakEventHandlerToken Register<TSource, TListener>(TSource source, TListener listener, Action<TListener, object, PropertyChangedEventArgs> forward, bool canScheduleAutoPurge = true)
        where TSource : class
        where TListener : class
    {
        return WeakEventHelper.Register<TSource, TListener, PropertyChangedEventHandler, object, PropertyChangedEventArgs>(source, listener, startListening, stopListening, forward, canScheduleAutoPurge);
    }

    private static void startListening<TSource>(TSource source, PropertyChangedEventHandler handler)
    {
        if (source is INotifyPropertyChanged notifier)
            notifier.PropertyChanged += handler;
    }

    private static void stopListening<TSource>(TSource source, PropertyChangedEventHandler handler)
    {
        if (source is INotifyPropertyChanged notifier)
            notifier.PropertyChanged -= handler;
    }
}
