/*
 * Carries a button's Click event to listeners through the WPF weak event manager, so a button that
 * outlives its listeners does not keep them alive. AddListener and RemoveListener go to the single
 * instance that CurrentManager supplies. The base class calls StartListening when a button gains
 * its first listener and StopListening when it loses its last, so each button holds at most one
 * handler from this manager.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace DalroVio.Controls.Events.ButtonBase;

using System.Windows;

public class ClickWeakEventManager : WeakEventManager
{
    public static ClickWeakEventManager CurrentManager
    {
        get
        {
            ClickWeakEventManager manager = (ClickWeakEventManager) GetCurrentManager(typeof(ClickWeakEventManager));
            if (manager == null)
            {
                manager = new ClickWeakEventManager();
                SetCurrentManager(typeof(ClickWeakEventManager), manager);
            }
            return manager;
        }
    }


    public static void AddListener(System.Windows.Controls.Primitives.ButtonBase source, IWeakEventListener listener)
    {
        CurrentManager.ProtectedAddListener(source, listener);
    }

    public static void RemoveListener(System.Windows.Controls.Primitives.ButtonBase source, IWeakEventListener listener)
    {
        CurrentManager.ProtectedRemoveListener(source, listener);
    }

    /// <summary>
    /// Protected so callers get the shared instance from CurrentManager rather than creating their
    /// own.
    /// </summary>
    protected ClickWeakEventManager()
    {
    }


    protected override void StartListening(object source)
    {
        ((System.Windows.Controls.Primitives.ButtonBase) source).Click += OnEventFired;
    }

    protected virtual void OnEventFired(object sender, EventArgs e)
    {
        DeliverEvent(sender, e);
    }


    protected override void StopListening(object source)
    {
        ((System.Windows.Controls.Primitives.ButtonBase) source).Click -= OnEventFired;
    }
}
