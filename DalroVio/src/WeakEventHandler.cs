using System;

namespace DalroVio;

/// <summary>
/// Provides a way to create weak event handlers
/// </summary>
public static class WeakEventHandler
{
    /// <summary>
    /// Registers a handler to a source event
    /// </summary>
    /// <param name="source">Event source</param>
    /// <param name="listener">Listener receiving event source notification</param>
    /// <param name="startListening">Action telling how to register listener to source event</param>
    /// <param name="stopListening">Action telling how to unregistera listener from source event</param>
    /// <param name="forward">Method to call when forwarding the event</param>
    /// <param name="canScheduleAutoPurge">
    /// true to request auto-purge; 
    /// false otherwise.
    /// Specify false to prevent any potential conflicts
    /// </param>
    /// <typeparam name="TSource">Event source</typeparam>
    /// <typeparam name="TListener">Event listener</typeparam>
    public static WeakEventHandlerToken Register<TSource, TListener>(TSource source, TListener listener, Action<TSource, EventHandler> startListening, Action<TSource, EventHandler> stopListening, Action<TListener, object?, EventArgs> forward, bool canScheduleAutoPurge = true)
        where TSource : class
        where TListener : class
    {
        // This is the non-generic EventHandler form; the sender is object? and the arguments are
        // plain EventArgs.
        return WeakEventHelper.Register<TSource, TListener, EventHandler, object?, EventArgs>(source, listener, startListening, stopListening, forward, canScheduleAutoPurge);
    }
}

/// <summary>
/// Provides a way to create weak event handlers (auto purge will always be requested)
/// </summary>
public static class WeakEventHandler<TEventArgs> where TEventArgs : EventArgs
{
    /// <summary>
    /// Registers a handler to a source event
    /// </summary>
    /// <param name="source">Event source</param>
    /// <param name="listener">Listener receiving event source notification</param>
    /// <param name="startListening">Action telling how to register listener to source event</param>
    /// <param name="stopListening">Action telling how to unregister listener from source event</param>
    /// <param name="forward">Method to call when forwarding the event</param>
    /// <param name="canScheduleAutoPurge">
    /// true to request auto-purge; 
    /// false otherwise.
    /// Specify false to prevent any potential conflicts
    /// </param>
    /// <typeparam name="TSource">See <see cref="WeakEventHandler.Register{TSource, TListener}"/></typeparam>
    /// <typeparam name="TListener">See <see cref="WeakEventHandler.Register{TSource, TListener}"/></typeparam>
    public static WeakEventHandlerToken Register<TSource, TListener>(TSource source, TListener listener, Action<TSource, EventHandler<TEventArgs>> startListening, Action<TSource, EventHandler<TEventArgs>> stopListening, Action<TListener, object?, TEventArgs> forward, bool canScheduleAutoPurge = true)
        where TSource : class
        where TListener : class
    {
        // THandler must be exactly EventHandler<TEventArgs>; the helper checks this signature
        // through reflection.
        return WeakEventHelper.Register<TSource, TListener, EventHandler<TEventArgs>, object?, TEventArgs>(source, listener, startListening, stopListening, forward, canScheduleAutoPurge);
    }
}
