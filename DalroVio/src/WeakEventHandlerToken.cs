using System;
using System.Threading;
using System.Threading.Tasks;

namespace DalroVio;

/// <summary>
/// Protects <see cref="WeakEventHandler"/> from being release
/// </summary>
public sealed class WeakEventHandlerToken : Purgeable
{
    // Token thread safety syncroot
    private static readonly object m_autoPurgeSyncRoot = new ();
    /// <summary>
    /// The value is 1 while a purge task is pending. It is shared by all tokens, so at most one
    /// purge is queued at a time.
    /// </summary>
    private static int m_purgeScheduled;

    /// <summary>
    /// Delegate telling how to start/stop the listener
    /// </summary>
    /// <param name="token">weak event handler in build</param>
    /// <param name="senderReference">weak reference to the Event origin origine</param>
    /// <param name="listenerReference">weak reference to the Event listener</param>
    /// <param name="startListening">Action to register a listener</param>
    /// <param name="stopListening">Action to unregister a listener</param>
    public delegate void ActionBuild(WeakEventHandlerToken token, WeakReference senderReference, WeakReference listenerReference, out Action startListening, out Action stopListening);
    
    /// <summary>
    /// Requests every <see cref="WeakEventHandlerToken"/> to be purged including whose with <see cref="Purgeable.CanScheduleAutoPurge"/>=false.
    /// 
    /// This will only purge inactive components.
    /// </summary>
    /// <param name="asynchronous">Establish if the purge should be asynchronous</param>
    /// <param name="predicate">
    /// Method that can prevents elements to be purged
    /// </param>
    /// <remarks>
    /// <see cref="WeakEventHandlerToken"/> with <see cref="Purgeable.CanScheduleAutoPurge"/>=false 
    /// will need a manual release trough <see cref="Deregister"/> 
    /// </remarks>
    public static new void PurgeAll(bool asynchronous = true, Predicate<WeakEventHandlerToken>? predicate = null)
    {
        Purgeable.PurgeAll(asynchronous, predicate);
    }

    /// <summary>
    /// Ensures given handler of being static
    /// </summary>
    /// <param name="d">Delegate to check</param>
    /// <param name="parameterName">Name of the parameter being checked</param>
    public static void VerifyDelegate(Delegate? d, string parameterName)
    {
        if (d is null)
        {
            throw new ArgumentNullException(parameterName);
        }

        // Delegates that capture variables would hold strong references, often to the listener,
        // and keep it alive, so only static methods are allowed.
        if (!d.Method.IsStatic)
        {
            throw new ArgumentException($"Delegates used for {nameof(WeakEventHandler)} must not capture any variables (must point to static methods)", parameterName);
        }
    }

    // References 
    private readonly WeakReference m_listenerReference;
    /// <summary>
    /// The source is held only weakly, and this object also serves as the lock for swapping
    /// m_stopListening.
    /// </summary>
    private readonly WeakReference m_sourceReference;
    private          Action?       m_stopListening;

    /// <summary>
    /// Gets the listeners
    /// </summary>
    public object? Listener => m_listenerReference.Target;

    /// <summary>
    /// Gets the event sender
    /// </summary>
    public object? Source => m_sourceReference.Target;

    /// <summary>
    /// Creates a <see cref="WeakEventHandlerToken"/> based on the specified source, listener and <see cref="ActionBuild"/>
    /// </summary>
    /// <param name="source">Event origin</param>
    /// <param name="listener">Event listener</param>
    /// <param name="builder">Action (delegate) taking in charge to register/unregister listener runtime</param>
    /// <param name="canScheduleAutoPurge">true to request auto-purge; false otherwise (unless a <see cref="Deregister()"/> is requested, this token will stay alive forever))</param>
    /// <exception cref="ArgumentNullException"><paramref name="source"/> or <paramref name="listener"/> is null</exception>
    public WeakEventHandlerToken(
        object source,
        object listener,
        ActionBuild builder,
        bool canScheduleAutoPurge = true)
        : base(canScheduleAutoPurge, false)
    {
        // Checks for parameters
        if (source is null)
        {
            throw new ArgumentNullException(nameof(source));
        }

        if (listener is null)
        {
            throw new ArgumentNullException(nameof(listener));
        }

        // Create a weak reference for both event sources and listerers
        m_sourceReference = new WeakReference(source);
        m_listenerReference = new WeakReference(listener);

        // Register as sender and listener
        builder(this, m_sourceReference, m_listenerReference, out Action startListening, out m_stopListening);

        // The subscription is made before the purge scheduling and notification wiring that
        // follow.
        startListening();

        // At this time listener is alive
        ScheduleAutoPurge();

        // Listen to purge
        StartListeningToPurgeNotification();
    }

    /// <summary>
    /// Disconnects this weak event. This should be called when the event handler is not longer needed. Otherwise, at some later time it may get purged by the garbage collector.
    /// </summary>
    public void Deregister()
    {
        Deregister(canScheduleAutoPurge: true);
    }

    // Stops listening and optionally schedules an auto-purge
    private void Deregister(bool canScheduleAutoPurge)
    {
        Action? stopListening;
        // The stop action is swapped out under the lock so that only the first of several
        // concurrent calls actually unsubscribes.
        lock (m_sourceReference)
        {
            stopListening   = m_stopListening;
            m_stopListening = null;
        }

        if (stopListening is not null)
        {
            // The stop action runs outside the lock, so handlers that re-enter Deregister cannot
            // deadlock on m_sourceReference.
            stopListening();
        }

        if (canScheduleAutoPurge)
        {
            // At this time token has been deregistred
            ScheduleAutoPurge();
        }
    }

    /// <summary>
    /// Schedules a purge of inactive <see cref="WeakEventHandlerToken"/>
    /// </summary>
    protected override void ScheduleAutoPurge()
    {
        // Tokens created with auto-purge disabled never schedule a purge; they are cleared only by
        // Deregister or an explicit PurgeAll.
        if (CanScheduleAutoPurge && Interlocked.CompareExchange(ref m_purgeScheduled, 1, 0) == 0)
        {
            // Schedule to release later
            Task.Factory.StartNew(purgeSync);
        }

        void purgeSync()
        {
            // We can't just purge here - we have to wait for some synchronized section to complete first.
            // We use syncRoot for this, because we know that every time the control generates the event, 
            // it generates it in the synchronized section.
            // Normally we could have reused _syncRoot, but there is some deadlock risk in user's code, so we have to use a separate object.
            lock (m_autoPurgeSyncRoot)
            {
                // The flag is reset before purging, so a request that arrives during the purge
                // queues another run rather than being lost.
                Interlocked.Exchange(ref m_purgeScheduled, 0);
                PurgeAll(asynchronous: false);
            }
        }
    }

    /// <summary>
    /// Called by <see cref="Purgeable"/>, do the real purge work
    /// </summary>
    protected override void Purge()
    {
        // See if everything is alive, and cleanup if not
        WeakReference target = m_listenerReference;
        WeakReference sender = m_sourceReference;
        // Once either side has been collected, the subscription is removed. Passing false stops
        // the purge from scheduling another purge.
        if (!target.IsAlive || !sender.IsAlive)
        {
            Deregister(false);
        }
    }
}
