/*
 * Routes a framework element's Initialized event, a plain CLR event rather than a routed one, to
 * weakly held listeners. Its handler is private rather than virtual, so subclasses cannot
 * intercept delivery. Otherwise it follows the pattern of the other managers: the base class
 * attaches the handler on a source's first listener and detaches it after the last.
 */
using System;
using System.Windows;

namespace DalroVio.Controls.Events.FrameworkElement;

using System.Windows;

public class InitializedWeakEventManager : WeakEventManager
{
    public static InitializedWeakEventManager CurrentManager
    {
        get
        {
            InitializedWeakEventManager manager = (InitializedWeakEventManager) GetCurrentManager(typeof(InitializedWeakEventManager));
            if (manager == null)
            {
                manager = new InitializedWeakEventManager();
                SetCurrentManager(typeof(InitializedWeakEventManager), manager);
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

    protected InitializedWeakEventManager()
    {
    }


    protected override void StartListening(object source)
    {
        ((System.Windows.FrameworkElement) source).Initialized += OnElementInitialized;
    }

    private void OnElementInitialized(object sender, EventArgs e)
    {
        DeliverEvent(sender, e);
    }


    /// <summary>
    /// This must remove the same method that StartListening attached, or the element would keep the
    /// manager subscribed.
    /// </summary>
    protected override void StopListening(object source)
    {
        ((System.Windows.FrameworkElement) source).Initialized -= OnElementInitialized;
    }
}
