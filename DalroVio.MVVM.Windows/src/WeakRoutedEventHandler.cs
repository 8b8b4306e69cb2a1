using System;
using System.Windows;

namespace DalroVio.MVVM.Windows
{
    /// <summary>
    /// Contains extensoins to a WeakRoutedEventHandler
    /// </summary>
    public static class WeakRoutedEventHandler
    {
        /// <summary>
        /// Registers the weak routed event handler on an existing instance.
        /// </summary>
        /// <typeparam name="TSource">he type of the event source.</typeparam>
        /// <typeparam name="TListener">The type of the event handler.</typeparam>
        /// <param name="source">The instance.</param>
        /// <param name="listener">The event handler.</param>
        /// <param name="startListening">The event subscription call.</param>
        /// <param name="stopListening">The event unsubscription call.</param>
        /// <param name="forward">The event raise call.</param>
        /// <param name="canScheduleAutoPurge">If true then and auto -purge background operation may occur</param>
        /// <returns>A token that can be used to remove this event mapping by calling the UnregisterWeakRoutedEventHandler on the token</returns>
        public static WeakEventHandlerToken Register<TSource, TListener>(
                                                            TSource source,
                                                            TListener listener,
                                                            Action<TSource, RoutedEventHandler> startListening,
                                                            Action<TSource, RoutedEventHandler> stopListening,
                                                            Action<TListener, object, RoutedEventArgs> forward,
                                                            bool canScheduleAutoPurge = true)
            where TSource : class
            where TListener : class
        {
            // All the weak-subscription work is done by the generic helper. This overload only
            // fixes the handler type to RoutedEventHandler and the arguments to (object,
            // RoutedEventArgs).
            return WeakEventHelper.Register<TSource, TListener, RoutedEventHandler, object, RoutedEventArgs>(source, listener, startListening, stopListening, forward, canScheduleAutoPurge);
        }
    }
}
