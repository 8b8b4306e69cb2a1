using System;
using System.Windows;

namespace DalroVio.Controls.Events.UIElement;

using System.Windows;

/// <summary>
/// WeakEventManager for UIElement.PreviewMouseRightButtonDown, so a listener held only by the source can still be collected.
/// </summary>
public class PreviewMouseRightButtonDownWeakEventManager : WeakEventManager
{
    public static PreviewMouseRightButtonDownWeakEventManager CurrentManager
    {
        get
        {
            PreviewMouseRightButtonDownWeakEventManager manager = (PreviewMouseRightButtonDownWeakEventManager)GetCurrentManager(managerType: typeof(PreviewMouseRightButtonDownWeakEventManager));

            if (manager == null)
            {
                SetCurrentManager(managerType: typeof(PreviewMouseRightButtonDownWeakEventManager), manager: manager = new PreviewMouseRightButtonDownWeakEventManager());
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

    protected PreviewMouseRightButtonDownWeakEventManager()
    {
    }

    protected override void StartListening(Object source)
    {
        ((System.Windows.UIElement)source).PreviewMouseRightButtonDown += OnEventFired;
    }

    protected virtual void OnEventFired(Object sender, EventArgs e)
    {
        this.DeliverEvent(sender: sender, args: e);
    }

    protected override void StopListening(Object source)
    {
        ((System.Windows.UIElement)source).PreviewMouseRightButtonDown -= OnEventFired;
    }
}
