/*
 * Delivers a context menu's Opened event to listeners through the WPF weak event manager, so the
 * menu holds no strong reference to them. CurrentManager creates the instance on first use and
 * stores it with the base class, keyed by this type, so later calls reuse it.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Controls.Events.ContextMenu;

using System.Windows;

public class OpenedWeakEventManager : WeakEventManager
{
    public static OpenedWeakEventManager CurrentManager
    {
        get
        {
            OpenedWeakEventManager manager = (OpenedWeakEventManager) GetCurrentManager(typeof(OpenedWeakEventManager));
            if (manager == null)
            {
                manager = new OpenedWeakEventManager();
                SetCurrentManager(typeof(OpenedWeakEventManager), manager);
            }
            return manager;
        }
    }


    public static void AddListener(System.Windows.Controls.ContextMenu source, IWeakEventListener listener)
    {
        CurrentManager.ProtectedAddListener(source, listener);
    }

    public static void RemoveListener(System.Windows.Controls.ContextMenu source, IWeakEventListener listener)
    {
        CurrentManager.ProtectedRemoveListener(source, listener);
    }

    protected OpenedWeakEventManager()
    {
    }


    protected override void StartListening(object source)
    {
        ((System.Windows.Controls.ContextMenu) source).Opened += OnEventFired;
    }

    /// <summary>
    /// Passes sender and arguments unchanged to the listeners registered for that menu; it is
    /// virtual so a subclass can filter or alter delivery.
    /// </summary>
    protected virtual void OnEventFired(object sender, EventArgs e)
    {
        DeliverEvent(sender, e);
    }


    protected override void StopListening(object source)
    {
        ((System.Windows.Controls.ContextMenu) source).Opened -= OnEventFired;
    }
}
