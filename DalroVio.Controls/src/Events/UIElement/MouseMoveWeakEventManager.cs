using System;
using System.Windows;

namespace DalroVio.Controls.Events.UIElement;

using System.Windows;

/// <summary>
/// WeakEventManager for UIElement.MouseMove, so a listener held only by the source can still be collected.
/// </summary>
public class MouseMoveWeakEventManager : WeakEventManager
{
    public static MouseMoveWeakEventManager CurrentManager
    {
        get
        {
            MouseMoveWeakEventManager manager = (MouseMoveWeakEventManager)GetCurrentManager(managerType: typeof(MouseMoveWeakEventManager));

            if (manager == null)
            {
                SetCurrentManager(managerType: typeof(MouseMoveWeakEventManager), manager: manager = new MouseMoveWeakEventManager());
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

    protected MouseMoveWeakEventManager()
    {
    }

    protected override void StartListening(Object source)
    {
        ((System.Windows.UIElement)source).MouseMove += OnEventFired;
    }

    protected virtual void OnEventFired(Object sender, EventArgs e)
    {
        this.DeliverEvent(sender: sender, args: e);
    }

    protected override void StopListening(Object source)
    {
        ((System.Windows.UIElement)source).MouseMove -= OnEventFired;
    }
}
