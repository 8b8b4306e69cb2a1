/*
 * Lets listeners receive a control's MouseDoubleClick event weakly. The control is subscribed once
 * to the manager's own handler, which hands each occurrence to the registered listeners. The base
 * class drives subscription, calling StartListening when a control gains its first listener and
 * StopListening after its last is removed.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Controls.Events.Control;

using System.Windows;

public class MouseDoubleClickWeakEventManager : WeakEventManager
{
    public static MouseDoubleClickWeakEventManager CurrentManager
    {
        get
        {
            MouseDoubleClickWeakEventManager manager = (MouseDoubleClickWeakEventManager) GetCurrentManager(typeof(MouseDoubleClickWeakEventManager));
            if (manager == null)
            {
                manager = new MouseDoubleClickWeakEventManager();
                SetCurrentManager(typeof(MouseDoubleClickWeakEventManager), manager);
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

    protected MouseDoubleClickWeakEventManager()
    {
    }


    /// <summary>
    /// The cast throws if the source is not a Control; the parameter type of AddListener keeps it
    /// one.
    /// </summary>
    protected override void StartListening(object source)
    {
        ((System.Windows.Controls.Control) source).MouseDoubleClick += OnEventFired;
    }

    protected virtual void OnEventFired(object sender, EventArgs e)
    {
        DeliverEvent(sender, e);
    }


    protected override void StopListening(object source)
    {
        ((System.Windows.Controls.Control) source).MouseDoubleClick -= OnEventFired;
    }
}
