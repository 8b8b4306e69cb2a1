using System;
using System.Windows;

namespace DalroVio.Controls.Events.UIElement;

using System.Windows;

/// <summary>
/// WeakEventManager for UIElement.MouseRightButtonDown, so a listener held only by the source can still be collected.
/// </summary>
public class MouseRightButtonDownWeakEventManager : WeakEventManager
{
    public static MouseRightButtonDownWeakEventManager CurrentManager
    {
        get
        {
            MouseRightButtonDownWeakEventManager manager = (MouseRightButtonDownWeakEventManager)GetCurrentManager(managerType: typeof(MouseRightButtonDownWeakEventManager));

            if (manager == null)
            {
                SetCurrentManager(managerType: typeof(MouseRightButtonDownWeakEventManager), manager: manager = new MouseRightButtonDownWeakEventManager());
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

    protected MouseRightButtonDownWeakEventManager()
    {
    }

    protected override void StartListening(Object source)
    {
        ((System.Windows.UIElement)source).MouseRightButtonDown += OnEventFired;
    }

    protected virtual void OnEventFired(Object sender, EventArgs e)
    {
        this.DeliverEvent(sender: sender, args: e);
    }

    protected override void StopListening(Object source)
    {
        ((System.Windows.UIElement)source).MouseRightButtonDown -= OnEventFired;
    }
}
