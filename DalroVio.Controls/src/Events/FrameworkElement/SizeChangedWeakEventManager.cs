/*
 * Gives listeners a weak subscription to a framework element's SizeChanged event. Each element is
 * attached to the manager's handler only while it has listeners, because the base class calls
 * StartListening and StopListening around the first and last listener. Every firing is handed on
 * through DeliverEvent.
 */
using System;
using System.Windows;

namespace DalroVio.Controls.Events.FrameworkElement;

using System.Windows;

public class SizeChangedWeakEventManager : WeakEventManager
{
    public static SizeChangedWeakEventManager CurrentManager
    {
        get
        {
            SizeChangedWeakEventManager manager = (SizeChangedWeakEventManager) GetCurrentManager(typeof(SizeChangedWeakEventManager));
            if (manager == null)
            {
                manager = new SizeChangedWeakEventManager();
                SetCurrentManager(typeof(SizeChangedWeakEventManager), manager);
            }
            return manager;
        }
    }


    public static void AddListener(System.Windows.FrameworkElement source, IWeakEventListener listener)
    {
        CurrentManager.ProtectedAddListener(source, listener);
    }

    public static void RemoveListener(System.Windows.FrameworkElement source, IWeakEventListener listener)
    {
        CurrentManager.ProtectedRemoveListener(source, listener);
    }

    protected SizeChangedWeakEventManager()
    {
    }


    protected override void StartListening(object source)
    {
        ((System.Windows.FrameworkElement) source).SizeChanged += OnEventFired;
    }

    /// <summary>
    /// Declared with EventArgs, which still binds to SizeChanged through delegate contravariance;
    /// listeners receive the original SizeChangedEventArgs object and can cast back to it.
    /// </summary>
    protected virtual void OnEventFired(object sender, EventArgs e)
    {
        DeliverEvent(sender, e);
    }


    protected override void StopListening(object source)
    {
        ((System.Windows.FrameworkElement) source).SizeChanged -= OnEventFired;
    }
}
