using System;
using System.Windows;

namespace DalroVio.Controls.Events.UIElement;

using System.Windows;

/// <summary>
/// WeakEventManager for UIElement.MouseLeftButtonDown, so a listener held only by the source can still be collected.
/// </summary>
public class MouseLeftButtonDownWeakEventManager : WeakEventManager
{
    public static MouseLeftButtonDownWeakEventManager CurrentManager
    {
        get
        {
            MouseLeftButtonDownWeakEventManager manager = (MouseLeftButtonDownWeakEventManager)GetCurrentManager(managerType: typeof(MouseLeftButtonDownWeakEventManager));

            if (manager == null)
            {
                SetCurrentManager(managerType: typeof(MouseLeftButtonDownWeakEventManager), manager: manager = new MouseLeftButtonDownWeakEventManager());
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

    protected MouseLeftButtonDownWeakEventManager()
    {
    }

    protected override void StartListening(Object source)
    {
        ((System.Windows.UIElement)source).MouseLeftButtonDown += OnEventFired;
    }

    protected virtual void OnEventFired(Object sender, EventArgs e)
    {
        this.DeliverEvent(sender: sender, args: e);
    }

    protected override void StopListening(Object source)
    {
        ((System.Windows.UIElement)source).MouseLeftButtonDown -= OnEventFired;
    }
}
