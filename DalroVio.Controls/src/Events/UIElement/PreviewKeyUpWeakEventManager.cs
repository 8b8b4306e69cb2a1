using System;
using System.Windows;

namespace DalroVio.Controls.Events.UIElement;

using System.Windows;

/// <summary>
/// WeakEventManager for UIElement.PreviewKeyUp, so a listener held only by the source can still be collected.
/// </summary>
public class PreviewKeyUpWeakEventManager : WeakEventManager
{
    public static PreviewKeyUpWeakEventManager CurrentManager
    {
        get
        {
            PreviewKeyUpWeakEventManager manager = (PreviewKeyUpWeakEventManager)GetCurrentManager(managerType: typeof(PreviewKeyUpWeakEventManager));

            if (manager == null)
            {
                SetCurrentManager(managerType: typeof(PreviewKeyUpWeakEventManager), manager: manager = new PreviewKeyUpWeakEventManager());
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

    protected PreviewKeyUpWeakEventManager()
    {
    }

    protected override void StartListening(Object source)
    {
        ((System.Windows.UIElement)source).PreviewKeyUp += OnEventFired;
    }

    protected virtual void OnEventFired(Object sender, EventArgs e)
    {
        this.DeliverEvent(sender: sender, args: e);
    }

    protected override void StopListening(Object source)
    {
        ((System.Windows.UIElement)source).PreviewKeyUp -= OnEventFired;
    }
}
