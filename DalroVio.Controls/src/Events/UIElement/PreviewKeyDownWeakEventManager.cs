using System;
using System.Windows;

namespace DalroVio.Controls.Events.UIElement;

using System.Windows;

/// <summary>
/// WeakEventManager for UIElement.PreviewKeyDown, so a listener held only by the source can still be collected.
/// </summary>
public class PreviewKeyDownWeakEventManager : WeakEventManager
{
    public static PreviewKeyDownWeakEventManager CurrentManager
    {
        get
        {
            PreviewKeyDownWeakEventManager manager = (PreviewKeyDownWeakEventManager)GetCurrentManager(managerType: typeof(PreviewKeyDownWeakEventManager));

            if (manager == null)
            {
                SetCurrentManager(managerType: typeof(PreviewKeyDownWeakEventManager), manager: manager = new PreviewKeyDownWeakEventManager());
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

    protected PreviewKeyDownWeakEventManager()
    {
    }

    protected override void StartListening(Object source)
    {
        ((System.Windows.UIElement)source).PreviewKeyDown += OnEventFired;
    }

    protected virtual void OnEventFired(Object sender, EventArgs e)
    {
        this.DeliverEvent(sender: sender, args: e);
    }

    protected override void StopListening(Object source)
    {
        ((System.Windows.UIElement)source).PreviewKeyDown -= OnEventFired;
    }
}
