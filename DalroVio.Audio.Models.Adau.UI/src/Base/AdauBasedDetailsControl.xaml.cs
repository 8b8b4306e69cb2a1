/*
 * Code-behind for a details view of an AdauBased device. When the DataContext becomes an
 * AdauBased, it copies each module's channels, meter channels and input equalizers into three
 * sorted collections held in dependency properties, and adds one tab per feature that has a
 * details template. It subscribes to each module's Channels and InputEqualizers change events and
 * to the device's ChildrenReady event, and drops those subscriptions from the previous device when
 * the DataContext changes. Every change to the collections goes through the control's Dispatcher:
 * it runs inline on the UI thread and is queued at Background priority otherwise. Two routed
 * commands switch the main tab to the input or output EQ tab and can also pick a channel sub-tab.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using DalroVio.Audio.Common.Comparers;
using DalroVio.Audio.Controls;
using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Models.Adau.Base;
using DalroVio.Audio.Models.Adau.Base.InputEqualizer;
using DalroVio.Collections.ObjectModel;
using DalroVio.Extensions;
using DalroVio.Windows.Extensions;

namespace DalroVio.Audio.Models.Adau.UI.Base;

/// <summary>
/// Interaction logic for AdauBasedDetailsControl.xaml
/// </summary>
public partial class AdauBasedDetailsControl : RemoteableEntityDetailsControl
{
    #region Dependency properties

    /// <summary>
    /// Channels of all modules, including meter channels, kept in ChannelComparer order. The
    /// registration gives no default value, so the constructor must assign the collection before
    /// anything clears or fills it.
    /// </summary>
    public static readonly DependencyProperty OutChannelsProperty =
        DependencyProperty.Register(nameof(OutChannels), typeof(SimpleObservableCollection<AdauBasedChannel>),
            typeof(AdauBasedDetailsControl));

    /// <summary>
    /// Only the channels that are AdauBasedChannelMeter instances; each one also sits in
    /// OutChannels.
    /// </summary>
    public static readonly DependencyProperty MetersChannelsProperty =
        DependencyProperty.Register(nameof(MetersChannels), typeof(SimpleObservableCollection<AdauBasedChannelMeter>),
            typeof(AdauBasedDetailsControl));

    /// <summary>
    /// Input equalizers of all modules, ordered with the same ChannelComparer as the channels.
    /// </summary>
    public static readonly DependencyProperty InEqualizersProperty =
        DependencyProperty.Register(nameof(InEqualizers), typeof(SimpleObservableCollection<AdauBasedInputEqualizer>),
            typeof(AdauBasedDetailsControl));

    #endregion

    #region Commands

    public static readonly BooleanToVisibilityConverter VisibilityConverter = new();

    public static readonly RoutedUICommand ShowOutputEq = new("Show output EQ", "ShowOutputEQ",
        typeof(AdauBasedDetailsControl));

    private static void OnCanShowOutputEq(object obj, CanExecuteRoutedEventArgs e)
    {
        // Enabled only when the sender is this control and its outputEqualizerTab element exists.
        e.CanExecute = obj is AdauBasedDetailsControl { outputEqualizerTab: not null } ctrl;
    }

    private static void OnShowOutputEqExecuted(object obj, ExecutedRoutedEventArgs e)
    {
        if (obj is AdauBasedDetailsControl ctrl)
        {
            // The parameter is read as a sub-tab index. For example, "2" selects the third channel
            // tab when at least three exist. A missing, non-numeric or too-large value leaves the
            // sub-tab selection as it is.
            if (ctrl.outputEqualizerTab.Content is TabControl tc &&
                int.TryParse(e.Parameter?.ToString(), out int ch) && tc.Items.Count > ch)
                tc.SelectedItem = tc.Items[ch];
            // The main tab switches to output EQ whether or not a sub-tab was chosen.
            ctrl.tabControlMain.SelectedItem = ctrl.outputEqualizerTab;
            e.Handled = true;
        }
    }

    public static readonly RoutedUICommand ShowInputEq = new("Show input EQ", "ShowInputEQ",
        typeof(AdauBasedDetailsControl));

    private static void OnCanShowInputEq(object obj, CanExecuteRoutedEventArgs e)
    {
        e.CanExecute = obj is AdauBasedDetailsControl { inputEqualizerTab: not null } ctrl;
    }

    private static void OnShowInputEqExecuted(object obj, ExecutedRoutedEventArgs e)
    {
        if (obj is AdauBasedDetailsControl ctrl)
        {
            // Same parameter handling as the output command, applied to the input EQ sub-tabs.
            if (ctrl.inputEqualizerTab.Content is TabControl tc &&
                int.TryParse(e.Parameter?.ToString(), out int ch) && tc.Items.Count > ch)
                tc.SelectedItem = tc.Items[ch];
            ctrl.tabControlMain.SelectedItem = ctrl.inputEqualizerTab;
            e.Handled = true;
        }
    }

    #endregion

    #region Properties

    public SimpleObservableCollection<AdauBasedChannel> OutChannels
    {
        get => (SimpleObservableCollection<AdauBasedChannel>)GetValue(OutChannelsProperty);
        set => SetValue(OutChannelsProperty, value);
    }

    public SimpleObservableCollection<AdauBasedChannelMeter> MetersChannels
    {
        get => (SimpleObservableCollection<AdauBasedChannelMeter>)GetValue(MetersChannelsProperty);
        set => SetValue(MetersChannelsProperty, value);
    }

    public SimpleObservableCollection<AdauBasedInputEqualizer> InEqualizers
    {
        get => (SimpleObservableCollection<AdauBasedInputEqualizer>)GetValue(InEqualizersProperty);
        set => SetValue(InEqualizersProperty, value);
    }

    #endregion

    #region Constructors

    public AdauBasedDetailsControl()
    {
        // Named elements such as tabControlMain and the EQ tabs are created here, before any
        // handler that uses them can run.
        InitializeComponent();

        CommandBindings.Add(new CommandBinding(ShowInputEq, OnShowInputEqExecuted, OnCanShowInputEq));
        CommandBindings.Add(new CommandBinding(ShowOutputEq, OnShowOutputEqExecuted, OnCanShowOutputEq));

        // The collections are assigned before DataContextChanged is hooked, because
        // OnDataContextChanged clears them unconditionally.
        OutChannels = new SimpleObservableCollection<AdauBasedChannel>();
        MetersChannels = new SimpleObservableCollection<AdauBasedChannelMeter>();
        InEqualizers = new SimpleObservableCollection<AdauBasedInputEqualizer>();
        DataContextChanged += OnDataContextChanged;
    }

    #endregion

    #region Methods

    private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        // Drops the handlers from the previous device's modules so that device no longer updates
        // this view.
        if (e.OldValue is AdauBased oldAdau)
        {
            oldAdau.ChildrenReady -= OnDeviceChildrenReady;
            foreach (AdauBasedModule module in oldAdau.Modules)
            {
                module.Channels.CollectionChanged -= OnChannelsCollectionChanged;
                module.InputEqualizers.CollectionChanged -= OnInputEqualizersCollectionChanged;
            }
        }


        // Starts from empty collections so entries from the previous device don't stay mixed in.
        OutChannels.Clear();
        MetersChannels.Clear();
        InEqualizers.Clear();
        // ToList takes a copy first, so removing tabs does not alter the sequence being
        // enumerated. Only tabs whose Tag is a Feature are removed, so tabs declared in markup
        // stay.
        foreach (TabItem featureTab in tabControlMain.Items.OfType<TabItem>().Where(t => t.Tag is Feature).ToList())
            tabControlMain.Items.Remove(featureTab);

        if (e.NewValue is AdauBased adau)
        {
            adau.ChildrenReady += OnDeviceChildrenReady;
            foreach (AdauBasedModule module in adau.Modules)
            {
                module.Channels.CollectionChanged += OnChannelsCollectionChanged;
                // A meter channel is added to both MetersChannels and OutChannels.
                foreach (AdauBasedChannel ach in module.Channels)
                {
                    if (ach is AdauBasedChannelMeter meter)
                    {
                        AddMeterChannel(meter);
                    }

                    AddItem(ach);
                }

                module.InputEqualizers.CollectionChanged += OnInputEqualizersCollectionChanged;
                foreach (var aie in module.InputEqualizers)
                {
                    AddItem(aie);
                }
            }

            foreach (Feature feature in adau.Features)
            {
                // A tab is created only for features that the template selector can display.
                if (Armonia.Common.TemplateSelectors.FeatureDetailsTemplateSelector.HasDataTemplate(feature))
                {
                    var item = new TabItem { Tag = feature };
                    // Header and tooltip are localized from the feature type's assembly name and a
                    // table taken from the feature's factory. The key uses the Name suffix for the
                    // header and the Description suffix for the tooltip.
                    item.SetLocalized(HeaderedContentControl.HeaderProperty,
                        feature.GetType().Assembly.GetName().Name,
                        Armonia.Common.Features.Localization.Helper.ExtractTableName(feature.Factory),
                        Armonia.Common.Features.Localization.Helper.ExtractKey(feature,
                            Armonia.Common.Features.Localization.Suffixes.Name));

                    item.SetLocalized(ToolTipProperty,
                        feature.GetType().Assembly.GetName().Name,
                        Armonia.Common.Features.Localization.Helper.ExtractTableName(feature.Factory),
                        Armonia.Common.Features.Localization.Helper.ExtractKey(feature,
                            Armonia.Common.Features.Localization.Suffixes.Description));

                    // Content is bound to the feature object itself, and the template selector
                    // below picks its view.
                    item.SetBinding(ContentProperty, feature, null, null, null, BindingMode.Default);
                    item.ContentTemplateSelector = Armonia.Common.TemplateSelectors.FeatureDetailsTemplateSelector.Default;
                    tabControlMain.Items.Add(item);
                }
            }
        }
    }

    /// <summary>
    /// Sends an input equalizer to InEqualizers and any other item to OutChannels, both with sorted
    /// insertion.
    /// </summary>
    private void AddItem(object item)
    {
        Action action;

        if (item is AdauBasedInputEqualizer eq)
        {
            action = () => InEqualizers.AddSorted(item, ChannelComparer.Default);

        }
        else
        {
            action = () => OutChannels.AddSorted(item, ChannelComparer.Default);
        }

        // Se il deviceManager e' nello stesso thread, evito di accodare l'azione e resto in attesa del completamento della stessa
        if (Dispatcher!.Thread == Thread.CurrentThread)
            action();
        else
            Dispatcher!.BeginInvoke(action, DispatcherPriority.Background);
    }

    /// <summary>
    /// Mirrors changes in one module's InputEqualizers into InEqualizers. The lambda captures e, so
    /// a queued run still sees the event arguments as they were when raised.
    /// </summary>
    private void OnInputEqualizersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        Action action = () =>
        {
            // Only Add, Remove and Reset change the collection; other actions reach only the tab
            // reset at the end.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        foreach (object item in e.NewItems!)
                        {
                            InEqualizers.AddSorted(item, ChannelComparer.Default);
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    {
                        foreach (object item in e.OldItems!)
                        {
                            InEqualizers.Remove((AdauBasedInputEqualizer)item);
                        }
                    }
                    break;
                // Reset carries no old items, so the handler finds the module that owns sender and
                // removes every mirrored equalizer with that module's Index. It then re-adds the
                // sender's current items. For example, if module 1 is reset and now holds 3
                // equalizers, every entry with Module.Index 1 is removed and those 3 are added
                // back in sorted order.
                case NotifyCollectionChangedAction.Reset:
                    {
                        foreach (AdauBasedModule module in ((AdauBased)DataContext).Modules)
                        {
                            if (module.InputEqualizers == sender)
                            {
                                foreach (AdauBasedInputEqualizer eq in InEqualizers.ToArray())
                                {
                                    if (eq.Module.Index == module.Index)
                                        InEqualizers.Remove(eq);
                                }
                                // Stops after the owning module, since one sender belongs to only
                                // one module.
                                break;
                            }
                        }

                        foreach (var o in (IEnumerable)sender)
                        {
                            InEqualizers.AddSorted(o, ChannelComparer.Default);
                        }

                    }
                    break;
            }

            // After any change the input EQ sub-tabs go back to the first one.
            inputEqualizersTabs.SelectedIndex = 0;
        };

        // Se il deviceManager e' nello stesso thread, evito di accodare l'azione e resto in attesa del completamento della stessa
        if (Dispatcher!.Thread == Thread.CurrentThread)
            action();
        else
            Dispatcher!.BeginInvoke(action, DispatcherPriority.Background);


    }

    /// <summary>
    /// Mirrors changes in one module's Channels into OutChannels, and also into MetersChannels for
    /// meter channels. It uses the same capture and dispatch pattern as the equalizer handler.
    /// </summary>
    private void OnChannelsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        Action action = () =>
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        foreach (object item in e.NewItems!)
                        {
                            OutChannels.AddSorted(item, ChannelComparer.Default);
                            if (item is AdauBasedChannelMeter)
                            {
                                MetersChannels.AddSorted(item, ChannelComparer.Default);
                            }
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    {
                        foreach (AdauBasedChannel item in e.OldItems!)
                        {
                            OutChannels.Remove(item);
                            if (item is AdauBasedChannelMeter acm)
                            {
                                MetersChannels.Remove(acm);
                            }
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    {
                        // As with equalizers, a Reset removes every entry of the owning module
                        // from both collections, matched by module Index, then repopulates them
                        // from sender.
                        foreach (AdauBasedModule module in ((AdauBased)DataContext).Modules)
                        {
                            if (module.Channels == sender)
                            {
                                foreach (AdauBasedChannel ach in OutChannels.ToArray())
                                {
                                    if (ach.Module.Index == module.Index)
                                        OutChannels.Remove(ach);
                                }
                                foreach (var acm in MetersChannels.ToArray())
                                {
                                    if (acm.Module.Index == module.Index)
                                        MetersChannels.Remove(acm);
                                }
                                break;
                            }
                        }


                        foreach (object item in (IEnumerable)sender)
                        {
                            OutChannels.AddSorted(item, ChannelComparer.Default);
                            if (item is AdauBasedChannelMeter meter)
                            {
                                MetersChannels.AddSorted(meter, null);
                            }
                        }
                    }
                    break;
            }

            // After any channel change the output EQ sub-tabs go back to the first one.
            outputEqualizersTabs.SelectedIndex = 0;
        };

        // Se il deviceManager e' nello stesso thread, evito di accodare l'azione e resto in attesa del completamento della stessa
        if (Dispatcher!.Thread == Thread.CurrentThread)
            action();
        else
            Dispatcher!.BeginInvoke(action, DispatcherPriority.Background);
    }

    /// <summary>
    /// Rebuilds OutChannels from all modules when the device reports its children are ready.
    /// MetersChannels and InEqualizers are left unchanged here.
    /// </summary>
    private void OnDeviceChildrenReady(object sender, EventArgs e)
    {
        // The channel list is taken on the raising thread, in module order, before dispatching, so
        // a queued run uses the channels present when the event fired. AddSorted sets the final
        // order.
        var sortedChannels = ((AdauBased)sender).Modules.SelectMany(m => m.Channels).ToList();

        Action action = () =>
        {
            OutChannels.Clear();
            foreach (var item in sortedChannels)
            {
                OutChannels.AddSorted(item, ChannelComparer.Default);
            }

            outputEqualizersTabs.SelectedIndex = 0;

        };


        // Se il deviceManager e' nello stesso thread, evito di accodare l'azione e resto in attesa del completamento della stessa
        if (Dispatcher!.Thread == Thread.CurrentThread)
            action();
        else
            Dispatcher!.BeginInvoke(action, DispatcherPriority.Background);
    }

    #endregion Methods

    /// <summary>
    /// Calls IdentifyMySelf(true) on the bound device, and does nothing if the DataContext is not
    /// an AdauBased.
    /// </summary>
    private void OnImageMouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        if (DataContext is AdauBased ada)
        {
            ada.IdentifyMySelf(true);
        }
    }

    /// <summary>
    /// Adds one meter channel in sorted order, using the same dispatch rule as AddItem.
    /// </summary>
    private void AddMeterChannel(AdauBasedChannelMeter item)
    {
        Action action = () => MetersChannels.AddSorted(item, ChannelComparer.Default);

        // Se il deviceManager e' nello stesso thread, evito di accodare l'azione e resto in attesa del completamento della stessa
        if (Dispatcher!.Thread == Thread.CurrentThread)
            action();
        else
            Dispatcher!.BeginInvoke(action, DispatcherPriority.Background);
    }
}
