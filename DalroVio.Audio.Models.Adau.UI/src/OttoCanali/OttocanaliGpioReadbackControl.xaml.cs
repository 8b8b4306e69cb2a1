/*
 * Mirrors an OttoCanaliAmp data context into three flat bindable lists: channels, GPO controllers
 * and modules. When the data context changes, the control unsubscribes from the old amp's module
 * channel collections, clears the lists, then refills them from the new amp and subscribes to each
 * module's Channels. After that, channel add, remove and reset notifications are replayed onto
 * OutChannels. Every add and every change replay runs on the dispatcher thread: directly if
 * already on it, otherwise queued at Background priority.
 */
using System;
using System.Collections.Specialized;
using System.Threading;
using System.Windows;

namespace DalroVio.Audio.Models.Adau.UI.OttoCanali;

using DalroVio.Collections.ObjectModel;
using Audio.Common.Adau;
using Audio.Models.Adau;
using Audio.Models.Adau.Base;
using Audio.Models.Adau.OttoCanali;

/// <summary>
/// Logica di interazione per OttocanaliGpioReadbackControl.xaml
/// </summary>
public partial class OttocanaliGpioReadbackControl
{
    #region Dependency Properties

    /// <summary>
    /// Represents the dependency property for the OutChannels property.
    /// </summary>
    public static readonly DependencyProperty OutChannelsProperty =
        DependencyProperty.Register(nameof(OutChannels), typeof(SimpleObservableCollection<AdauBasedChannel>), typeof(OttocanaliGpioReadbackControl));
    /// <summary>
    /// Flattened list of the channels of every module of the current amp, kept in step with each
    /// module's Channels collection.
    /// </summary>
    public SimpleObservableCollection<AdauBasedChannel> OutChannels
    {
        get => (SimpleObservableCollection<AdauBasedChannel>) GetValue(OutChannelsProperty);
        set => SetValue(OutChannelsProperty, value);
    }

    /// <summary>
    /// Represents the dependency property for the GpioControllers property.
    /// </summary>
    public static readonly DependencyProperty GpioControllersProperty =
        DependencyProperty.Register(nameof(GpioControllers), typeof(SimpleObservableCollection<GpoController>), typeof(OttocanaliGpioReadbackControl));
    public SimpleObservableCollection<GpoController> GpioControllers
    {
        get => (SimpleObservableCollection<GpoController>) GetValue(GpioControllersProperty);
        set => SetValue(GpioControllersProperty, value);
    }

    /// <summary>
    /// Represents the dependency property for the ModulesList property.
    /// </summary>
    public static readonly DependencyProperty ModulesListProperty =
        DependencyProperty.Register(nameof(ModulesList), typeof(SimpleObservableCollection<AdauBasedModule>), typeof(OttocanaliGpioReadbackControl));
    /// <summary>
    /// Holds only modules whose Architecture is not None, while channels of every module still go
    /// into OutChannels.
    /// </summary>
    public SimpleObservableCollection<AdauBasedModule> ModulesList
    {
        get => (SimpleObservableCollection<AdauBasedModule>) GetValue(ModulesListProperty);
        set => SetValue(ModulesListProperty, value);
    }

    #endregion


    #region Constructor

    public OttocanaliGpioReadbackControl()
    {
        InitializeComponent();

        DataContextChanged += OnDataContextChanged;

        // Each instance gets its own collections because the properties are registered without a
        // default value; OnDataContextChanged calls Clear on them.
        OutChannels = new();
        GpioControllers = new();
        ModulesList = new();
    }

    #endregion

    #region Event Handlers

    /// <summary>
    /// A data context that is not an OttoCanaliAmp counts as null, so the lists are cleared and
    /// stay empty.
    /// </summary>
    private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        var oldAmp = e.OldValue as OttoCanaliAmp;
        var newAmp = e.NewValue as OttoCanaliAmp;

        // Handle old amplifier
        if (oldAmp is not null)
        {
            foreach (var module in oldAmp.Modules)
            {
                // Detaching here stops channel changes in the old amp's modules from editing the
                // lists of the new one.
                module.Channels.CollectionChanged -= OnChannelsCollectionChanged;
            }
        }

        // Base items collection
        OutChannels.Clear();
        GpioControllers.Clear();
        ModulesList.Clear();

        // Handle new amplifier assignment
        if (newAmp is not null)
        {
            foreach (var gpioController in newAmp.GpioControllers)
                AddItem(gpioController);

            foreach (var module in newAmp.Modules)
            {
                if (module.Architecture != AdauBasedConfig.None)
                {
                    AddItem(module);
                }

                // The subscription is made before the existing channels are copied, so the handler
                // is attached by the time they are listed.
                module.Channels.CollectionChanged += OnChannelsCollectionChanged;

                foreach (var channel in module.Channels)
                {
                    AddItem(channel);
                }
            }
        }
    }

    /// <summary>
    /// Pattern order matters: anything that is neither a GpoController nor an AdauBasedChannel is
    /// cast to AdauBasedModule when the queued action runs.
    /// </summary>
    private void AddItem(object item)
    {
        Action invokedAction;
        switch (item)
        {
            case GpoController gpioController:
                invokedAction = () => { GpioControllers.Add(gpioController); };
                break;
            case AdauBasedChannel adauBasedChannel:
                invokedAction = () => { OutChannels.Add(adauBasedChannel); };
                break;
            default:
                invokedAction = () => { ModulesList.Add((AdauBasedModule)item); };
                break;
        }

        // On the UI thread the add happens at once; from another thread it is queued, and it keeps
        // its order among other Background items.
        if (Dispatcher.Thread == Thread.CurrentThread)
            invokedAction();
        else
            // BeginInvoke keeps things smooth.. 
            Dispatcher.BeginInvoke(invokedAction, System.Windows.Threading.DispatcherPriority.Background);
    }

    /// <summary>
    /// Add and Remove replay the changed items; Reset is handled separately, and any other action
    /// type leaves OutChannels unchanged.
    /// </summary>
    private void OnChannelsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        Action invokedAction = () =>
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (AdauBasedChannel newChannel in e.NewItems)
                        OutChannels.Add(newChannel);
                    break;

                case NotifyCollectionChangedAction.Remove:
                    foreach (AdauBasedChannel oldChannel in e.OldItems)
                        OutChannels.Remove(oldChannel);
                    break;

                case NotifyCollectionChangedAction.Reset:
                    // The reset module is looked up among the amplifier's modules.
                    var currentDevice = DataContext is OttoCanaliAmp amp ? Array.Find(amp.Modules, m => ReferenceEquals(m.Channels, sender)) : null;

                    if (currentDevice is not null && ReferenceEquals(currentDevice.Channels, sender))
                    {
                        // Iterating over a snapshot allows removing items from OutChannels inside
                        // the loop.
                        foreach (var ch in OutChannels.ToArray())
                        {
                            if (ch.Module.Index == currentDevice.Index)
                                OutChannels.Remove(ch);
                        }
                    }
                    break;
            }
        };

        // Applies the same thread rule as AddItem.
        if (Dispatcher.Thread == Thread.CurrentThread)
            invokedAction();
        else
            Dispatcher.BeginInvoke(invokedAction, System.Windows.Threading.DispatcherPriority.Background);
    }

    #endregion
}
