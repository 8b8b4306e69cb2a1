using System;
using System.Windows;

namespace DalroVio.Controls.Events.UIElement;

using System.Windows;

/// <summary>
/// WeakEventManager for UIElement.MouseLeftButtonUp, so a listener held only by the source can still be collected.
/// </summary>
public class MouseLeftButtonUpWeakEventManager : WeakEventManager
{
    public static MouseLeftButtonUpWeakEventManager CurrentManager
    {
        get
        {
            MouseLeftButtonUpWeakEventManager manager = (MouseLeftButtonUpWeakEventManager)GetCurrentManager(managerType: typeof(MouseLeftButtonUpWeakEventManager));

            if (manager == null)
            {
                SetCurrentManager(managerType: typeof(MouseLeftButtonUpWeakEventManager), manager: manager = new MouseLeftButtonUpWeakEventManager());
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

    protected MouseLeftButtonUpWeakEventManager()
    {
    }

    protected override void StartListening(Object source)
    {
        ((System.Windows.UIElement)source).MouseLeftButtonUp += OnEventFired;
    }

    protected virtual void OnEventFired(Object sender, EventArgs e)
    {
        this.DeliverEvent(sender: sender, args: e);
    }

    protected override void StopListening(Object source)
    {
        ((System.Windows.UIElement)source).MouseLeftButtonUp -= OnEventFired;
    }
}
