using System;
using System.Windows;

namespace DalroVio.Controls.Events.UIElement;

using System.Windows;

/// <summary>
/// WeakEventManager for UIElement.QueryCursor, so a listener held only by the source can still be collected.
/// </summary>
public class QueryCursorWeakEventManager : WeakEventManager
{
    public static QueryCursorWeakEventManager CurrentManager
    {
        get
        {
            QueryCursorWeakEventManager manager = (QueryCursorWeakEventManager)GetCurrentManager(managerType: typeof(QueryCursorWeakEventManager));

            if (manager == null)
            {
                SetCurrentManager(managerType: typeof(QueryCursorWeakEventManager), manager: manager = new QueryCursorWeakEventManager());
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

    protected QueryCursorWeakEventManager()
    {
    }

    protected override void StartListening(Object source)
    {
        ((System.Windows.UIElement)source).QueryCursor += OnEventFired;
    }

    protected virtual void OnEventFired(Object sender, EventArgs e)
    {
        this.DeliverEvent(sender: sender, args: e);
    }

    protected override void StopListening(Object source)
    {
        ((System.Windows.UIElement)source).QueryCursor -= OnEventFired;
    }
}
