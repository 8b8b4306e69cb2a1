/*
 * Lets listeners subscribe to a UIElement's IsVisibleChanged event through WPF's weak event
 * pattern, so the element holds no strong reference to them. AddListener and RemoveListener both
 * go through the single manager that CurrentManager keeps for this type. WPF calls StartListening
 * when a source gets its first listener and StopListening after its last one leaves.
 */
using System;
using System.Windows;
using DalroVio.Extensions;

namespace DalroVio.Controls.Events.UIElement;

using System.Windows;

public class IsVisibleChangedWeakEventManager : WeakEventManager
{
    public static IsVisibleChangedWeakEventManager CurrentManager
    {
        get
        {
            // GetCurrentManager returns null until a manager of this type is registered, so the
            // first read creates and stores one and later reads reuse it.
            IsVisibleChangedWeakEventManager manager = (IsVisibleChangedWeakEventManager)GetCurrentManager(managerType: typeof(IsVisibleChangedWeakEventManager));

            if (manager == null)
            {
                SetCurrentManager(managerType: typeof(IsVisibleChangedWeakEventManager), manager: manager = new IsVisibleChangedWeakEventManager());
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



    protected IsVisibleChangedWeakEventManager()
    {

    }

    protected override void StartListening(Object source)
    {
        ((System.Windows.UIElement)source).IsVisibleChanged += this.OnEventFired;
    }

    protected virtual void OnEventFired(Object sender, DependencyPropertyChangedEventArgs e)
    {
        // DependencyPropertyChangedEventArgs is a struct, not an EventArgs, so it is wrapped
        // before DeliverEvent can take it.
        this.DeliverEvent(sender: sender, args: new DalroVio.Events.EventArgsWrapper<DependencyPropertyChangedEventArgs>(e));
    }

    protected override void StopListening(Object source)
    {
        ((System.Windows.UIElement)source).IsVisibleChanged -= this.OnEventFired;
    }
}
