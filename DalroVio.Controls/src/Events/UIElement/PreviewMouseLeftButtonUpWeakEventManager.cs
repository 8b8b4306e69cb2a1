using System;
using System.Windows;

namespace DalroVio.Controls.Events.UIElement;

using System.Windows;

/// <summary>
/// WeakEventManager for UIElement.PreviewMouseLeftButtonUp, so a listener held only by the source can still be collected.
/// </summary>
public class PreviewMouseLeftButtonUpWeakEventManager : WeakEventManager
{
    public static PreviewMouseLeftButtonUpWeakEventManager CurrentManager
    {
        get
        {
            PreviewMouseLeftButtonUpWeakEventManager manager = (PreviewMouseLeftButtonUpWeakEventManager)GetCurrentManager(managerType: typeof(PreviewMouseLeftButtonUpWeakEventManager));

            if (manager == null)
            {
                SetCurrentManager(managerType: typeof(PreviewMouseLeftButtonUpWeakEventManager), manager: manager = new PreviewMouseLeftButtonUpWeakEventManager());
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

    protected PreviewMouseLeftButtonUpWeakEventManager()
    {
    }

    protected override void StartListening(Object source)
    {
        ((System.Windows.UIElement)source).PreviewMouseLeftButtonUp += OnEventFired;
    }

    protected virtual void OnEventFired(Object sender, EventArgs e)
    {
        this.DeliverEvent(sender: sender, args: e);
    }

    protected override void StopListening(Object source)
    {
        ((System.Windows.UIElement)source).PreviewMouseLeftButtonUp -= OnEventFired;
    }
}
