using System;
using System.Windows;

namespace DalroVio.Controls.Events.UIElement;

using System.Windows;

/// <summary>
/// WeakEventManager for UIElement.PreviewMouseRightButtonUp, so a listener held only by the source can still be collected.
/// </summary>
public class PreviewMouseRightButtonUpWeakEventManager : WeakEventManager
{
    public static PreviewMouseRightButtonUpWeakEventManager CurrentManager
    {
        get
        {
            PreviewMouseRightButtonUpWeakEventManager manager = (PreviewMouseRightButtonUpWeakEventManager)GetCurrentManager(managerType: typeof(PreviewMouseRightButtonUpWeakEventManager));

            if (manager == null)
            {
                SetCurrentManager(managerType: typeof(PreviewMouseRightButtonUpWeakEventManager), manager: manager = new PreviewMouseRightButtonUpWeakEventManager());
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

    protected PreviewMouseRightButtonUpWeakEventManager()
    {
    }

    protected override void StartListening(Object source)
    {
        ((System.Windows.UIElement)source).PreviewMouseRightButtonUp += OnEventFired;
    }

    protected virtual void OnEventFired(Object sender, EventArgs e)
    {
        this.DeliverEvent(sender: sender, args: e);
    }

    protected override void StopListening(Object source)
    {
        ((System.Windows.UIElement)source).PreviewMouseRightButtonUp -= OnEventFired;
    }
}
