using System;
using System.Windows;

namespace DalroVio.Controls.Events.UIElement;

using System.Windows;

/// <summary>
/// WeakEventManager for UIElement.PreviewMouseUp, so a listener held only by the source can still be collected.
/// </summary>
public class PreviewMouseUpWeakEventManager : WeakEventManager
{
    public static PreviewMouseUpWeakEventManager CurrentManager
    {
        get
        {
            PreviewMouseUpWeakEventManager manager = (PreviewMouseUpWeakEventManager)GetCurrentManager(managerType: typeof(PreviewMouseUpWeakEventManager));

            if (manager == null)
            {
                SetCurrentManager(managerType: typeof(PreviewMouseUpWeakEventManager), manager: manager = new PreviewMouseUpWeakEventManager());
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

    protected PreviewMouseUpWeakEventManager()
    {
    }

    protected override void StartListening(Object source)
    {
        ((System.Windows.UIElement)source).PreviewMouseUp += OnEventFired;
    }

    protected virtual void OnEventFired(Object sender, EventArgs e)
    {
        this.DeliverEvent(sender: sender, args: e);
    }

    protected override void StopListening(Object source)
    {
        ((System.Windows.UIElement)source).PreviewMouseUp -= OnEventFired;
    }
}
