/*
 * Backs a WPF details view for an AdauBased device by mirroring its module channels, meter
 * channels and input equalizers into three sorted observable lists that the markup can bind to,
 * and by adding one tab per device feature that has a data template. When the DataContext changes,
 * handlers move from the old device's modules to the new one, and the lists and feature tabs are
 * rebuilt. Later collection changes on each module are replayed into the lists. Every list update
 * runs on the control's dispatcher thread: directly when already there, and otherwise queued at
 * Background priority. Two routed commands switch the main tab to the input or output equalizer
 * tab, and optionally to one of its inner tabs.
 */
namespace DalroVio.Audio.Models.Adau.Base;

using System;
using System.Linq;
using DalroVio.Windows.Extensions;
using DalroVio.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DalroVio.Audio.Common.Comparers;
using DalroVio.Audio.Models.Adau.Base.InputEqualizer;
using Armonia.Common.TemplateSelectors;
using DalroVio.Extensions;

public partial class AdauBasedDetailsControl
{
    /// <summary>
    /// Holds every channel of all modules of the current device, meter channels included, kept in
    /// ChannelComparer order.
    /// </summary>
    public static readonly DependencyProperty OutChannelsProperty = DependencyProperty.Register(nameof(OutChannels), typeof(SimpleObservableCollection<AdauBasedChannel>), typeof(AdauBasedDetailsControl));

    /// <summary>
    /// Holds only the channels that are AdauBasedChannelMeter instances; the channel handlers keep
    /// it in step with OutChannels.
    /// </summary>
    public static readonly DependencyProperty MetersChannelsProperty = DependencyProperty.Register(nameof(MetersChannels), typeof(SimpleObservableCollection<AdauBasedChannelMeter>), typeof(AdauBasedDetailsControl));

    /// <summary>
    /// Holds the input equalizers of all modules of the current device, sorted with the same
    /// ChannelComparer as the channels.
    /// </summary>
    public static readonly DependencyProperty InEqualizersProperty = DependencyProperty.Register(nameof(InEqualizers), typeof(SimpleObservableCollection<AdauBasedInputEqualizer>), typeof(AdauBasedDetailsControl));

    public static readonly BooleanToVisibilityConverter VisibilityConverter = new BooleanToVisibilityConverter();
    /// <summary>
    /// If the command parameter parses as an integer, it picks an inner tab of the equalizer tab;
    /// see the Executed handlers.
    /// </summary>
    public static readonly RoutedUICommand ShowOutputEq = new RoutedUICommand("Show output EQ", "ShowOutputEQ", typeof(AdauBasedDetailsControl));
    public static readonly RoutedUICommand ShowInputEq = new RoutedUICommand("Show input EQ", "ShowInputEQ", typeof(AdauBasedDetailsControl));
    /// <summary>
    /// The command is enabled only when the inputEqualizerTab element exists, since the Executed
    /// handler dereferences it.
    /// </summary>
    private static void OnCanShowInputEq(object obj, CanExecuteRoutedEventArgs e)
    {
        var target = obj as AdauBasedDetailsControl;
        e.CanExecute = target != null && target.inputEqualizerTab != null;
    }

    private static void OnShowInputEqExecuted(object obj, ExecutedRoutedEventArgs e)
    {
        var target = obj as AdauBasedDetailsControl;
        if (target != null)
        {
            // The parameter is turned to text and then parsed, so both an int and a string such as
            // "2" work. With three inner tabs, "2" selects the third. "5" or a non-number leaves
            // the inner selection as it was.
            var equalizers = target.inputEqualizerTab.Content as TabControl;
            if(equalizers != null && int.TryParse(e.Parameter?.ToString(), out int desiredIdx) && equalizers.Items.Count > desiredIdx)
            {
                equalizers.SelectedItem = equalizers.Items[desiredIdx];
            }

            // The main tab is selected whether or not an inner tab was chosen, and Handled stops
            // the command from routing further.
            target.tabControlMain.SelectedItem = target.inputEqualizerTab;
            e.Handled = true;
        }
    }

    /// <summary>
    /// Applies the same rule as OnCanShowInputEq, for the output equalizer tab.
    /// </summary>
    private static void OnCanShowOutputEq(object obj, CanExecuteRoutedEventArgs e)
    {
        var target = obj as AdauBasedDetailsControl;
        e.CanExecute = target != null && target.outputEqualizerTab != null;
    }

    /// <summary>
    /// Mirrors OnShowInputEqExecuted for outputEqualizerTab: it picks an optional inner tab from an
    /// integer parameter, then makes the output tab the selected main tab.
    /// </summary>
    private static void OnShowOutputEqExecuted(object obj, ExecutedRoutedEventArgs e)
    {
        var target = obj as AdauBasedDetailsControl;
        if (target != null)
        {
            var equalizers = target.outputEqualizerTab.Content as TabControl;
            if (equalizers != null && int.TryParse(e.Parameter?.ToString(), out int desiredIdx) && equalizers.Items.Count > desiredIdx)
            {
                equalizers.SelectedItem = equalizers.Items[desiredIdx];
            }

            target.tabControlMain.SelectedItem = target.outputEqualizerTab;
            e.Handled = true;
        }
    }
    public SimpleObservableCollection<AdauBasedChannel> OutChannels
    {
        get { return (SimpleObservableCollection<AdauBasedChannel>)GetValue(OutChannelsProperty); }
        set { SetValue(OutChannelsProperty, value); }
    }

    public SimpleObservableCollection<AdauBasedChannelMeter> MetersChannels
    {
        get { return (SimpleObservableCollection<AdauBasedChannelMeter>)GetValue(MetersChannelsProperty); }
        set { SetValue(MetersChannelsProperty, value); }
    }

    public SimpleObservableCollection<AdauBasedInputEqualizer> InEqualizers
    {
        get { return (SimpleObservableCollection<AdauBasedInputEqualizer>)GetValue(InEqualizersProperty); }
        set { SetValue(InEqualizersProperty, value); }
    }

    /// <summary>
    /// Tracks the feature tabs added in code for the current device, so a context change removes
    /// just these and leaves the tabs declared in markup.
    /// </summary>
    private readonly System.Collections.Generic.List<TabItem> featureTabs = new System.Collections.Generic.List<TabItem>();

    public AdauBasedDetailsControl()
    {
        this.InitializeComponent();
        // The bindings sit on the control itself, so the commands work when raised from this
        // control or from any element inside it.
        this.CommandBindings.Add(new CommandBinding(AdauBasedDetailsControl.ShowInputEq, OnShowInputEqExecuted, OnCanShowInputEq));
        this.CommandBindings.Add(new CommandBinding(AdauBasedDetailsControl.ShowOutputEq, OnShowOutputEqExecuted, OnCanShowOutputEq));

        // Each control instance gets its own lists. The dependency properties have no default
        // value, so without these lines the getters return null and the Clear calls in
        // OnDataContextChanged would throw.
        this.OutChannels = new SimpleObservableCollection<AdauBasedChannel>();
        this.MetersChannels = new SimpleObservableCollection<AdauBasedChannelMeter>();
        this.InEqualizers = new SimpleObservableCollection<AdauBasedInputEqualizer>();
        DataContextChanged += OnDataContextChanged;
    }
    /// <summary>
    /// Rewires the control from the previous device to the new one. Unsubscribing the old modules
    /// stops their later changes from landing in lists that now belong to the new device.
    /// </summary>
    private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        var oldEntity = e.OldValue as AdauBased;
        var newEntity = e.NewValue as AdauBased;

        if(oldEntity != null)
        {
            oldEntity.ChildrenReady -= OnDeviceChildrenReady;
            foreach(var module in oldEntity.Modules)
            {
                module.Channels.CollectionChanged -= OnChannelsCollectionChanged;
                module.InputEqualizers.CollectionChanged -= OnInputEqualizersCollectionChanged;

            }
        }

        // The lists and the feature tabs are emptied before subscribing to the new device, so they
        // only ever hold items of the current device. A context that is not AdauBased leaves them
        // empty.
        this.OutChannels.Clear();
        this.MetersChannels.Clear();
        this.InEqualizers.Clear();
        foreach (var tab in this.featureTabs)
        {
            this.tabControlMain.Items.Remove(tab);
        }
        this.featureTabs.Clear();

        // Handlers are attached to each module before its existing items are loaded; items added
        // afterwards come through the collection handlers.
        if (newEntity != null)
        {
            newEntity.ChildrenReady += OnDeviceChildrenReady;
            foreach (var module in newEntity.Modules)
            {
                module.Channels.CollectionChanged += OnChannelsCollectionChanged;
                foreach (var channel in module.Channels)
                {
                    // A meter channel goes into MetersChannels here and into OutChannels through
                    // AddItem, so it ends up in both lists.
                    if(channel is AdauBasedChannelMeter)
                    {
                        AddMeterChannel((AdauBasedChannelMeter)channel);
                    }
                    AddItem(channel);
                }

                module.InputEqualizers.CollectionChanged += OnInputEqualizersCollectionChanged;
                foreach (var eq in module.InputEqualizers)
                {
                    AddItem(eq);
                }
            }
            foreach (var feature in newEntity.Features)
            {
                // Only features the template selector can render get a tab; others are skipped.
                if (FeatureDetailsTemplateSelector.HasDataTemplate(feature))
                {

                    var featureTab = new TabItem();
                    // The header and tooltip are localized from the feature's assembly name, a
                    // table named from its factory, and keys built with the Name and Description
                    // suffixes.
                    featureTab.SetLocalized(TabItem.HeaderProperty, feature.GetType().Assembly.GetName().Name, Armonia.Common.Features.Localization.Helper.ExtractTableName(feature.Factory), Armonia.Common.Features.Localization.Helper.ExtractKey(feature, Armonia.Common.Features.Localization.Suffixes.Name));
                    featureTab.SetLocalized(TabItem.ToolTipProperty, feature.GetType().Assembly.GetName().Name, Armonia.Common.Features.Localization.Helper.ExtractTableName(feature.Factory), Armonia.Common.Features.Localization.Helper.ExtractKey(feature, Armonia.Common.Features.Localization.Suffixes.Description));
                    // The content is bound to the feature object, and
                    // FeatureDetailsTemplateSelector.Default picks the template that renders it.
                    featureTab.SetBinding(TabItem.ContentProperty, feature);
                    featureTab.ContentTemplateSelector = FeatureDetailsTemplateSelector.Default;

                    this.tabControlMain.Items.Add(featureTab);
                    this.featureTabs.Add(featureTab);
                }
            }
        }
    }
    /// <summary>
    /// Sends an item to InEqualizers if it is an AdauBasedInputEqualizer and to OutChannels
    /// otherwise, inserting it at its sorted position. On the dispatcher thread this happens at
    /// once; from another thread it is queued, so the item shows up later.
    /// </summary>
    private void AddItem(object item)
    {
        Action itemAction;
        if (item is AdauBasedInputEqualizer)
        {
            itemAction = () =>
            {
                this.InEqualizers.AddSorted(item, ChannelComparer.Default);
            };
        }
        else
        {
            itemAction = () =>
            {
                this.OutChannels.AddSorted(item, ChannelComparer.Default);
            };
        }

        if (this.Dispatcher.Thread == System.Threading.Thread.CurrentThread)
        {
            itemAction();
        }
        else
        {
            this.Dispatcher.BeginInvoke(itemAction, System.Windows.Threading.DispatcherPriority.Background);
        }
    }
    /// <summary>
    /// Replays changes of one module's InputEqualizers into InEqualizers. Add and Remove copy the
    /// changed items, while Reset drops that module's items and reloads the sender's current
    /// contents. Replace and Move fall to the default branch and change nothing. The lambda
    /// captures e and sender, so a queued run reads sender as it is when the action executes.
    /// </summary>
    private void OnInputEqualizersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        Action updateEqualizerCollection = () =>
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:

                    foreach (var item in e.NewItems)
                    {
                        this.InEqualizers.AddSorted(item, ChannelComparer.Default);
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (var item in e.OldItems)
                    {
                        this.InEqualizers.Remove((AdauBasedInputEqualizer)item);
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // The owning module is found by reference to sender among the current
                    // DataContext's modules, and its items are matched by Module.Index. For
                    // example, a reset on module 1 removes the equalizers whose module index is 1,
                    // keeps those of module 0, then re-adds module 1's items in sorted order.
                    foreach (var mod in ((AdauBased)this.DataContext).Modules)
                    {
                        if (mod.InputEqualizers == sender)
                        {
                            // ToArray takes a copy, so items can be removed from InEqualizers
                            // while the loop runs.
                            foreach (var item in InEqualizers.ToArray())
                            {
                                if (item.Module.Index == mod.Index)
                                {
                                    this.InEqualizers.Remove(item);
                                }
                            }
                            break;
                        }
                    }

                    foreach (var item in (System.Collections.IEnumerable)sender)
                    {
                        this.InEqualizers.AddSorted(item, ChannelComparer.Default);
                    }
                    break;
                default:
                    break;
            }
            // After any handled change, the inner input equalizer tabs return to the first one.
            this.inputEqualizersTabs.SelectedIndex = 0;
        };

        if (this.Dispatcher.Thread == System.Threading.Thread.CurrentThread)
        {
            updateEqualizerCollection();
        }
        else
        {
            this.Dispatcher.BeginInvoke(updateEqualizerCollection, System.Windows.Threading.DispatcherPriority.Background);
        }
    }

    /// <summary>
    /// Follows the same scheme as OnInputEqualizersCollectionChanged for a module's Channels,
    /// updating OutChannels and, for meter channels, MetersChannels as well.
    /// </summary>
    private void OnChannelsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        Action updateEqualizerCollection = () =>
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:

                    foreach (var item in e.NewItems)
                    {
                        this.OutChannels.AddSorted(item, ChannelComparer.Default);
                        if (item is AdauBasedChannelMeter)
                        {
                            MetersChannels.AddSorted(item, ChannelComparer.Default);

                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (var item in e.OldItems)
                    {
                        this.OutChannels.Remove((AdauBasedChannel)item);
                        if (item is AdauBasedChannelMeter)
                        {
                            MetersChannels.Remove((AdauBasedChannelMeter)item);

                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    foreach (var mod in ((AdauBased)this.DataContext).Modules)
                    {
                        if (mod.Channels == sender)
                        {
                            foreach (var item in OutChannels.ToArray())
                            {
                                if (item.Module.Index == mod.Index)
                                {
                                    this.OutChannels.Remove(item);
                                }
                            }
                            // Meter channels of the reset module are removed from both lists
                            // before the sender's items are added back.
                            foreach (var item in MetersChannels.ToArray())
                            {
                                if (item.Module.Index == mod.Index)
                                {
                                    MetersChannels.Remove(item);
                                }
                            }
                            break;
                        }
                    }

                    foreach (var item in (System.Collections.IEnumerable)sender)
                    {
                        this.OutChannels.AddSorted(item, ChannelComparer.Default);
                        if (item is AdauBasedChannelMeter)
                        {
                            MetersChannels.AddSorted((AdauBasedChannelMeter)item);
                        }
                    }
                    break;
                default:
                    break;
            }
            // The inner output tabs go back to the first one after each change.
            this.outputEqualizersTabs.SelectedIndex = 0;
        };

        if (this.Dispatcher.Thread == System.Threading.Thread.CurrentThread)
        {
            updateEqualizerCollection();
        }
        else
        {
            this.Dispatcher.BeginInvoke(updateEqualizerCollection, System.Windows.Threading.DispatcherPriority.Background);
        }
    }
    /// <summary>
    /// Rebuilds OutChannels from every module's channels when the device reports its children
    /// ready. The channel list is copied on the raising thread, so a queued update uses the
    /// channels as they were when the event fired. MetersChannels and InEqualizers are left
    /// unchanged.
    /// </summary>
    private void OnDeviceChildrenReady(object sender, EventArgs e)
    {
        var device = (AdauBased)sender;
        var channelsCollection = device.Modules.SelectMany(m => m.Channels).ToList();

        Action updateOutputChannels = () =>
        {
            this.OutChannels.Clear();
            foreach (var item in channelsCollection)
            {
                this.OutChannels.AddSorted(item, ChannelComparer.Default);
            }
            this.outputEqualizersTabs.SelectedIndex = 0;
        };

        if (this.Dispatcher.Thread == System.Threading.Thread.CurrentThread)
        {
            updateOutputChannels();
        }
        else
        {
            this.Dispatcher.BeginInvoke(updateOutputChannels, System.Windows.Threading.DispatcherPriority.Background);
        }
    }
    /// <summary>
    /// Double-clicking the image asks the current device to identify itself; a context that is not
    /// AdauBased does nothing.
    /// </summary>
    private void OnImageMouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        var entity = this.DataContext as AdauBased;
        if (entity != null)
        {
            entity.IdentifyMySelf(true);
        }
    }

    /// <summary>
    /// Adds one meter channel at its sorted place in MetersChannels, using the dispatcher thread in
    /// the same way as AddItem.
    /// </summary>
    private void AddMeterChannel(AdauBasedChannelMeter item)
    {
        Action action = () => MetersChannels.AddSorted(item, ChannelComparer.Default);

        if (Dispatcher.Thread == System.Threading.Thread.CurrentThread)
        {
            action();
        }
        else
        {
            Dispatcher.BeginInvoke(action, System.Windows.Threading.DispatcherPriority.Background);
        }
    }
}
