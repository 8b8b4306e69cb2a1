/*
 * Delivers a framework element's Loaded event to weakly held listeners, so subscribing does not
 * tie a listener's lifetime to the element's. CurrentManager creates and registers the single
 * instance lazily, and AddListener and RemoveListener forward to it. The base class attaches the
 * handler when an element gets its first listener.
 */
using System.Windows;

namespace DalroVio.Controls.Events.FrameworkElement;

using System.Windows;

public class LoadedWeakEventManager : WeakEventManager
{
    public static LoadedWeakEventManager CurrentManager
    {
        get
        {
            LoadedWeakEventManager manager = (LoadedWeakEventManager) GetCurrentManager(typeof(LoadedWeakEventManager));
            if (manager == null)
            {
                manager = new LoadedWeakEventManager();
                SetCurrentManager(typeof(LoadedWeakEventManager), manager);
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

    protected LoadedWeakEventManager()
    {
    }


    protected override void StartListening(object source)
    {
        ((System.Windows.FrameworkElement) source).Loaded += OnElementLoaded;
    }

    /// <summary>
    /// Takes RoutedEventArgs to match the Loaded signature and passes them on unchanged.
    /// </summary>
    private void OnElementLoaded(object sender, RoutedEventArgs e)
    {
        DeliverEvent(sender, e);
    }


    protected override void StopListening(object source)
    {
        ((System.Windows.FrameworkElement) source).Loaded -= OnElementLoaded;
    }
}
