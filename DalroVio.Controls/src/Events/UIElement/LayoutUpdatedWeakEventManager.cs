using System;
using System.Windows;

namespace DalroVio.Controls.Events.UIElement;

using System.Windows;

/// <summary>
/// WeakEventManager for UIElement.LayoutUpdated, so a listener held only by the source can still be collected.
/// </summary>
public class LayoutUpdatedWeakEventManager : WeakEventManager
{
    public static LayoutUpdatedWeakEventManager CurrentManager
    {
        get
        {
            LayoutUpdatedWeakEventManager manager = (LayoutUpdatedWeakEventManager)GetCurrentManager(managerType: typeof(LayoutUpdatedWeakEventManager));

            if (manager == null)
            {
                SetCurrentManager(managerType: typeof(LayoutUpdatedWeakEventManager), manager: manager = new LayoutUpdatedWeakEventManager());
            }

            return manager;
        }
    }

    public static void AddListener(System.Windows.UIElement source, IWeakEventListener listener)
    {
        CurrentManager.ProtectedAddListener(source: source, listener: listener);
    }

    public static void RemoveListener(System.Windows.UIElement source, IWeakEventListener listener)
    {
        CurrentManager.ProtectedRemoveListener(source: source, listener: listener);
    }

    protected LayoutUpdatedWeakEventManager()
    {
    }

    protected override void StartListening(Object source)
    {
        ((System.Windows.UIElement)source).LayoutUpdated += OnEventFired;
    }

    protected virtual void OnEventFired(Object sender, EventArgs e)
    {
        this.DeliverEvent(sender: sender, args: e);
    }

    protected override void StopListening(Object source)
    {
        ((System.Windows.UIElement)source).LayoutUpdated -= OnEventFired;
    }
}
