/*
 * Applies the same weak-event pattern as the double-click manager, but to the tunnelling
 * PreviewMouseDoubleClick event, so listeners hear the double click before it bubbles as
 * MouseDoubleClick. One instance per type is kept through GetCurrentManager and SetCurrentManager,
 * and AddListener and RemoveListener only forward to it.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Controls.Events.Control;

using System.Windows;

public class PreviewMouseDoubleClickWeakEventManager : WeakEventManager
{
    public static PreviewMouseDoubleClickWeakEventManager CurrentManager
    {
        get
        {
            // A null result means no instance is registered yet for this type, so one is created
            // and stored for later calls.
            PreviewMouseDoubleClickWeakEventManager manager = (PreviewMouseDoubleClickWeakEventManager) GetCurrentManager(typeof(PreviewMouseDoubleClickWeakEventManager));
            if (manager == null)
            {
                manager = new PreviewMouseDoubleClickWeakEventManager();
                SetCurrentManager(typeof(PreviewMouseDoubleClickWeakEventManager), manager);
            }
            return manager;
        }
    }


    public static void AddListener(System.Windows.Controls.Control source, IWeakEventListener listener)
    {
        CurrentManager.ProtectedAddListener(source, listener);
    }

    public static void RemoveListener(System.Windows.Controls.Control source, IWeakEventListener listener)
    {
        CurrentManager.ProtectedRemoveListener(source, listener);
    }

    protected PreviewMouseDoubleClickWeakEventManager()
    {
    }


    protected override void StartListening(object source)
    {
        ((System.Windows.Controls.Control) source).PreviewMouseDoubleClick += OnEventFired;
    }

    protected virtual void OnEventFired(object sender, EventArgs e)
    {
        DeliverEvent(sender, e);
    }


    protected override void StopListening(object source)
    {
        ((System.Windows.Controls.Control) source).PreviewMouseDoubleClick -= OnEventFired;
    }
}
