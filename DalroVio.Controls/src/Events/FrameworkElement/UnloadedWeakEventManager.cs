/*
 * Delivers a framework element's Unloaded event to listeners held weakly by the WPF event manager.
 * As with the Loaded manager, one instance per type is created on first access to CurrentManager.
 * The base class subscribes an element when its first listener arrives and unsubscribes it after
 * the last is removed.
 */
using System.Windows;

namespace DalroVio.Controls.Events.FrameworkElement;

using System.Windows;

public class UnloadedWeakEventManager : WeakEventManager
{
    public static UnloadedWeakEventManager CurrentManager
    {
        get
        {
            UnloadedWeakEventManager manager = (UnloadedWeakEventManager) GetCurrentManager(typeof(UnloadedWeakEventManager));
            if (manager == null)
            {
                manager = new UnloadedWeakEventManager();
                SetCurrentManager(typeof(UnloadedWeakEventManager), manager);
            }
            return manager;
        }
    }


    public static void AddListener(System.Windows.FrameworkElement source, IWeakEventListener listener)
    {
        CurrentManager.ProtectedAddListener(source, listener);
    }

    public static void RemoveListener(System.Windows.FrameworkElement source, IWeakEventListener listener)
    {
        CurrentManager.ProtectedRemoveListener(source, listener);
    }

    protected UnloadedWeakEventManager()
    {
    }


    protected override void StartListening(object source)
    {
        ((System.Windows.FrameworkElement) source).Unloaded += OnElementUnloaded;
    }

    private void OnElementUnloaded(object sender, RoutedEventArgs e)
    {
        DeliverEvent(sender, e);
    }


    /// <summary>
    /// Detaching here releases the element's link to the manager once nobody listens.
    /// </summary>
    protected override void StopListening(object source)
    {
        ((System.Windows.FrameworkElement) source).Unloaded -= OnElementUnloaded;
    }
}
