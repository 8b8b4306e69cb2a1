/*
 * Lets listeners subscribe to a UIElement's KeyDown event through WPF's weak event pattern, so the
 * element does not keep them alive. Both AddListener and RemoveListener route through the one
 * manager of this type that CurrentManager creates on first use. WPF hooks the event on a source's
 * first listener and unhooks it after the last.
 */
using System;
using System.Windows;

namespace DalroVio.Controls.Events.UIElement;

using System.Windows;

public class KeyDownWeakEventManager : WeakEventManager
{
    public static KeyDownWeakEventManager CurrentManager
    {
        get
        {
            // Returns null until the first access registers a new manager; every later access gets
            // that same instance.
            KeyDownWeakEventManager manager = (KeyDownWeakEventManager)GetCurrentManager(managerType: typeof(KeyDownWeakEventManager));

            if (manager == null)
            {
                SetCurrentManager(managerType: typeof(KeyDownWeakEventManager), manager: manager = new KeyDownWeakEventManager());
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



    protected KeyDownWeakEventManager()
    {

    }

    protected override void StartListening(Object source)
    {
        ((System.Windows.UIElement)source).KeyDown += OnEventFired;
    }

    /// <summary>
    /// KeyDown expects a KeyEventArgs handler, and this EventArgs-typed method is accepted through
    /// delegate parameter variance; the original args reach listeners unwrapped.
    /// </summary>
    protected virtual void OnEventFired(Object sender, EventArgs e)
    {
        this.DeliverEvent(sender: sender, args: e);
    }

    protected override void StopListening(Object source)
    {
        ((System.Windows.UIElement)source).KeyDown -= OnEventFired;
    }
}
