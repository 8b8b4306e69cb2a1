/*
 * Supplies a button's Click event to the shared weak routed-event helper. startListening and
 * stopListening attach and detach a given handler, and Register hands both to
 * WeakRoutedEventHandler.Register, together with the listener and the forward action, and returns
 * its token.
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using DalroVio.MVVM.Windows;

namespace DalroVio.Controls.Events.ButtonBase;

public static class ClickWeakEventHandler
{
    private static void startListening(System.Windows.Controls.Primitives.ButtonBase button, RoutedEventHandler arg2)
    {
        button.Click += arg2;
    }

    /// <summary>
    /// The -= only removes a handler equal to the one that was attached.
    /// </summary>
    private static void stopListening(System.Windows.Controls.Primitives.ButtonBase button, RoutedEventHandler arg2)
    {
        button.Click -= arg2;
    }

    public static WeakEventHandlerToken Register<TListener>(System.Windows.Controls.Primitives.ButtonBase button,
        TListener listener, Action<TListener, object, RoutedEventArgs> forward, bool canScheduleAutoPurge = true)
        where TListener : class
    {
        return WeakRoutedEventHandler.Register(button, listener, startListening, stopListening, forward, canScheduleAutoPurge);
    }
}
