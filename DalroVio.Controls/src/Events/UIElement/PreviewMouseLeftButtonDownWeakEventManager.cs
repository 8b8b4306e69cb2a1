using System;
using System.Windows;

namespace DalroVio.Controls.Events.UIElement;

using System.Windows;

/// <summary>
/// WeakEventManager for UIElement.PreviewMouseLeftButtonDown, so a listener held only by the source can still be collected.
/// </summary>
public class PreviewMouseLeftButtonDownWeakEventManager : WeakEventManager
{
    public static PreviewMouseLeftButtonDownWeakEventManager CurrentManager
    {
        get
        {
            PreviewMouseLeftButtonDownWeakEventManager manager = (PreviewMouseLeftButtonDownWeakEventManager)GetCurrentManager(managerType: typeof(PreviewMouseLeftButtonDownWeakEventManager));

            if (manager == null)
            {
                SetCurrentManager(managerType: typeof(PreviewMouseLeftButtonDownWeakEventManager), manager: manager = new PreviewMouseLeftButtonDownWeakEventManager());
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

    protected PreviewMouseLeftButtonDownWeakEventManager()
    {
    }

    protected override void StartListening(Object source)
    {
        ((System.Windows.UIElement)source).PreviewMouseLeftButtonDown += OnEventFired;
    }

    protected virtual void OnEventFired(Object sender, EventArgs e)
    {
        this.DeliverEvent(sender: sender, args: e);
    }

    protected override void StopListening(Object source)
    {
        ((System.Windows.UIElement)source).PreviewMouseLeftButtonDown -= OnEventFired;
    }
}
