using System;
using System.Linq.Expressions;
using System.Reflection;

namespace DalroVio;

/// <summary>
/// Allows the creation of event hanlders using a weak reference target (<see cref="WeakReference"/>)
/// </summary>
public static class WeakEventHelper
{
    /// <summary>
    /// Registers a listener <see cref="WeakReference"/> for <typeparamref name="THandler"/> type <see cref="Delegate"/>
    /// </summary>
    /// <param name="source">Event source</param>
    /// <param name="listener">Event listener</param>
    /// <param name="startListening">Action to register the listener</param>
    /// <param name="stopListening">Action to unregister the listener</param>
    /// <param name="forward">Method to forward the event handler with input parameters</param>
    /// <param name="canScheduleAutoPurge">
    /// true to request auto-purge; 
    /// false otherwise.
    /// Specify false to prevent any potential conflicts
    /// </param>
    /// <typeparam name="TSource">Event source/sender</typeparam>
    /// <typeparam name="TListener">Event listener</typeparam>
    /// <typeparam name="THandler">Event type event <see cref="Delegate"/></typeparam>
    /// <typeparam name="TParam1">Event source/sender input type</typeparam>
    /// <typeparam name="TParam2">Event listerner input type</typeparam>
    
    /// <example>
    /// var watch = WeakEventHelper.Register&lt;t, u&gt;(T, O, delegate(T s, EventHandler&lt;DataEventArgs&gt; h) { s.DataEvent += h;   }, delegate(T s, EventHandler&lt;DataEventArgs&gt; h) { s.DataEvent -= h;  }, delegate(U l, ModelsUpdateManager s, DataEventArgs a) { l.Forward(s, a);  });
    /// </example>
    public static WeakEventHandlerToken Register<TSource, TListener, THandler, TParam1, TParam2>(
        TSource source, 
        TListener listener,
        Action<TSource, THandler> startListening, 
        Action<TSource, THandler> stopListening,
        Action<TListener, TParam1, TParam2> forward,
        bool canScheduleAutoPurge = true)
        where TSource   : class
        where TListener : class
        where THandler  : Delegate
    {
        // The null-forgiving operators only quiet the analyzer; the token constructor still throws
        // on null.
        return new WeakEventHandlerToken(source: source!, listener: listener!, builder: delegate(WeakEventHandlerToken t, WeakReference sr, WeakReference lr, out Action start, out Action stop)
            {
                initialize<TSource, TListener, THandler, TParam1, TParam2>(t, sr, lr, startListening, stopListening, forward, out start, out stop);
            },
            canScheduleAutoPurge);
    }

    private static void initialize<TSource, TListener, THandler, TParam1, TParam2>(WeakEventHandlerToken token,WeakReference sourceReference, WeakReference listenerReference, Action<TSource, THandler> startListening, Action<TSource, THandler> stopListening, Action<TListener, TParam1, TParam2> forwarder, out Action start, out Action stop) 
        where TSource : class
        where TListener : class
        where THandler  : Delegate
    {
        WeakEventHandlerToken.VerifyDelegate(startListening, nameof(startListening));
        WeakEventHandlerToken.VerifyDelegate(stopListening, nameof(stopListening));
        // The checks run inside the builder, so a rejected delegate throws from the token
        // constructor before anything subscribes.
        WeakEventHandlerToken.VerifyDelegate(forwarder, nameof(forwarder));
        
        var method = typeof(THandler).GetMethod("Invoke", BindingFlags.Instance | BindingFlags.Public);
        if (method is null)
        {
            throw new ArgumentException($"{typeof(THandler)} is not a valid delegate");
        }
        
        var parameters = method.GetParameters();
        // The handler must return void and take exactly (TParam1, TParam2). For example,
        // EventHandler with TParam1 object? and TParam2 EventArgs.
        if (method.ReturnType != typeof(void) || parameters.Length != 2 || parameters[0].ParameterType != typeof(TParam1) || parameters[1].ParameterType != typeof(TParam2))
        {
            throw new ArgumentException($"{typeof(THandler)} should be void(TParam1, TParam1)");
        }
        
        // forwardEvent(sender, e) => 
        var sender       = Expression.Parameter(typeof(TParam1), parameters[0].Name);
        var eventArgs    = Expression.Parameter(typeof(TParam2), parameters[1].Name);
    
        // handlerInstance = () => { }
        Expression<THandler> expDynaMethod = Expression.Lambda<THandler>(Expression.Invoke(Expression.Constant(new Action<TParam1, TParam2>((source, args) =>
        {
            // The closure holds the listener only through its weak reference, so the handler on
            // the source never keeps it alive.
            TListener? theListeners = (TListener?) listenerReference.Target;
            if (theListeners is not null)       
            {
                forwarder(theListeners, source, args);
            }
            else                                     
                token.Deregister();
        })), sender, eventArgs), sender, eventArgs);
    
        // Compile Lambda expression into an actual Delegate instance
        THandler handler = expDynaMethod.Compile();
        
        // Action to register
        start = () =>
        {
            TSource? theSources = (TSource?) sourceReference.Target;
            // If the source is already collected, there is nothing to subscribe to or unsubscribe
            // from.
            if (theSources is not null)
                startListening(theSources, handler);
        };
        
        // Action to lose a handler
        stop = () =>
        {
            TSource? theSources = (TSource?) sourceReference.Target;
            if (theSources is not null)
                stopListening(theSources, handler);
        };
    }
}
