using System;
using System.Windows;

namespace DalroVio.Controls.Events.UIElement;

using System.Windows;

/// <summary>
/// WeakEventManager for UIElement.MouseDown, so a listener held only by the source can still be collected.
/// </summary>
public class MouseDownWeakEventManager : WeakEventManager
{
    public static MouseDownWeakEventManager CurrentManager
    {
        get
        {
            MouseDownWeakEventManager manager = (MouseDownWeakEventManager)GetCurrentManager(managerType: typeof(MouseDownWeakEventManager));

            if (manager == null)
            {
                SetCurrentManager(managerType: typeof(MouseDownWeakEventManager), manager: manager = new MouseDownWeakEventManager());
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

    protected MouseDownWeakEventManager()
    {
    }

    protected override void StartListening(Object source)
    {
        ((System.Windows.UIElement)source).MouseDown += OnEventFired;
    }

    protected virtual void OnEventFired(Object sender, EventArgs e)
    {
        this.DeliverEvent(sender: sender, args: e);
    }

    protected override void StopListening(Object source)
    {
        ((System.Windows.UIElement)source).MouseDown -= OnEventFired;
    }
}
