using System;
using System.Windows;

namespace DalroVio.Controls.Events.UIElement;

using System.Windows;

/// <summary>
/// WeakEventManager for UIElement.PreviewMouseWheel, so a listener held only by the source can still be collected.
/// </summary>
public class PreviewMouseWheelWeakEventManager : WeakEventManager
{
    public static PreviewMouseWheelWeakEventManager CurrentManager
    {
        get
        {
            PreviewMouseWheelWeakEventManager manager = (PreviewMouseWheelWeakEventManager)GetCurrentManager(managerType: typeof(PreviewMouseWheelWeakEventManager));

            if (manager == null)
            {
                SetCurrentManager(managerType: typeof(PreviewMouseWheelWeakEventManager), manager: manager = new PreviewMouseWheelWeakEventManager());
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

    protected PreviewMouseWheelWeakEventManager()
    {
    }

    protected override void StartListening(Object source)
    {
        ((System.Windows.UIElement)source).PreviewMouseWheel += OnEventFired;
    }

    protected virtual void OnEventFired(Object sender, EventArgs e)
    {
        this.DeliverEvent(sender: sender, args: e);
    }

    protected override void StopListening(Object source)
    {
        ((System.Windows.UIElement)source).PreviewMouseWheel -= OnEventFired;
    }
}
