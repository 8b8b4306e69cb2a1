/*
 * Lets listeners follow a ScrollViewer's ScrollChanged event without the viewer keeping them
 * alive. CurrentManager lazily creates one shared instance, and AddListener and RemoveListener
 * forward to it. The base class calls StartListening when a viewer gains its first listener and
 * StopListening after its last.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Controls.Events.UIElement;

using System.Windows;

public class ScrollChangedWeakEventManager : WeakEventManager
{
    public static ScrollChangedWeakEventManager CurrentManager
    {
        get
        {
            ScrollChangedWeakEventManager manager = (ScrollChangedWeakEventManager) GetCurrentManager(typeof(ScrollChangedWeakEventManager));
            if (manager == null)
            {
                manager = new ScrollChangedWeakEventManager();
                SetCurrentManager(typeof(ScrollChangedWeakEventManager), manager);
            }
            return manager;
        }
    }


    public static void AddListener(ScrollViewer source, IWeakEventListener listener)
    {
        CurrentManager.ProtectedAddListener(source, listener);
    }

    public static void RemoveListener(ScrollViewer source, IWeakEventListener listener)
    {
        CurrentManager.ProtectedRemoveListener(source, listener);
    }

    protected ScrollChangedWeakEventManager()
    {
    }


    protected override void StartListening(object source)
    {
        ((ScrollViewer) source).ScrollChanged += OnEventFired;
    }

    /// <summary>
    /// ScrollChangedEventArgs reach listeners unchanged, because the EventArgs parameter binds to
    /// the event's delegate by contravariance.
    /// </summary>
    protected virtual void OnEventFired(object sender, EventArgs e)
    {
        DeliverEvent(sender, e);
    }


    protected override void StopListening(object source)
    {
        ((ScrollViewer) source).ScrollChanged -= OnEventFired;
    }
}
