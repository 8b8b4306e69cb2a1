/*
 * Collects the channels of every module in an AdauBased data context into two sorted lists for
 * binding: meter channels and all other channels. A data-context change unhooks the old modules'
 * Channels collections, clears both lists, then hooks each new module's collection and loads its
 * current channels. After that, the CollectionChanged handler keeps the lists in step. Every list
 * change runs on the dispatcher thread, either at once or queued at Background priority. Two click
 * handlers forward to the data context: one starts impedance learning and the other writes the
 * safe-mode flag.
 */
using DalroVio.Audio.Common.Comparers;
using DalroVio.Audio.Models.Adau.Base;
using DalroVio.Collections.ObjectModel;
using DalroVio.Extensions;
using System;
using System.Collections.Specialized;
using System.Threading;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Threading;
using Caliburn.Micro;
using DalroVio.Controls;

namespace DalroVio.Audio.Models.Adau.UI.Base
{
    public partial class AdauBasedGeneralDetailsControl : IComponentConnector
    {
        /// <summary>
        /// Holds only AdauBasedChannelMeter items, kept in ChannelComparer order.
        /// </summary>
        public static readonly DependencyProperty MetersChannelsProperty = DependencyProperty.Register(
            nameof(MetersChannels), typeof(SimpleObservableCollection<AdauBasedChannelMeter>), typeof(AdauBasedGeneralDetailsControl));

        public SimpleObservableCollection<AdauBasedChannelMeter> MetersChannels
        {
            get => (SimpleObservableCollection<AdauBasedChannelMeter>)GetValue(MetersChannelsProperty);
            set => SetValue(MetersChannelsProperty, value);
        }

        /// <summary>
        /// Holds every channel that is not an AdauBasedChannelMeter, kept in ChannelComparer order.
        /// </summary>
        public static readonly DependencyProperty OthersChannelsProperty = DependencyProperty.Register(
            nameof(OthersChannels), typeof(SimpleObservableCollection<AdauBasedChannel>), typeof(AdauBasedGeneralDetailsControl));

        public SimpleObservableCollection<AdauBasedChannel> OthersChannels
        {
            get => (SimpleObservableCollection<AdauBasedChannel>)GetValue(OthersChannelsProperty);
            set => SetValue(OthersChannelsProperty, value);
        }

        public AdauBasedGeneralDetailsControl()
        {
            InitializeComponent();
            DataContextChanged += OnDataContextChanged;

            // Each control gets its own collections here, since both properties are registered
            // without a default value and would otherwise be null.
            MetersChannels = new SimpleObservableCollection<AdauBasedChannelMeter>();
            OthersChannels = new SimpleObservableCollection<AdauBasedChannel>();
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // ReSharper disable once InconsistentNaming
            if (e.OldValue is AdauBased OldEntity)
            {
                foreach (AdauBasedModule module in OldEntity.Modules)
                {
                    // Unhooks the previous modules so that their later changes no longer reach
                    // this control's lists.
                    module.Channels.CollectionChanged -= OnChannelsCollectionChanged;
                }
            }
            // The lists are cleared before loading, so a context with no modules, or one that is
            // not AdauBased, leaves both lists empty.
            MetersChannels.Clear();
            OthersChannels.Clear();
            // ReSharper disable once InconsistentNaming
            if (e.NewValue is AdauBased NewEntity)
            {
                foreach (AdauBasedModule module in NewEntity.Modules)
                {
                    // The collection is hooked before its current items are read, so both existing
                    // channels and later changes are reflected.
                    module.Channels.CollectionChanged += OnChannelsCollectionChanged;

                    foreach (var item in module.Channels)
                    {
                        // Meter channels and plain channels go to separate lists, and the change
                        // handler repeats the same type test.
                        if (item is AdauBasedChannelMeter meterChannel)
                        {
                            AddMeterChannel(meterChannel);
                        }
                        else
                        {
                            AddChannel(item);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// One handler is shared by every module's Channels collection, so the Reset case uses
        /// sender to find which module was cleared.
        /// </summary>
        private void OnChannelsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Action exec = () =>
            {
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        foreach (var item in e.NewItems)
                        {
                            if (item is AdauBasedChannelMeter meterChannel)
                            {
                                // AddSorted inserts each item where ChannelComparer places it, so
                                // the list stays ordered whatever module or order the items arrive
                                // from.
                                MetersChannels.AddSorted(item, ChannelComparer.Default);
                            }
                            else
                            {
                                OthersChannels.AddSorted(item, ChannelComparer.Default);
                            }
                        }
                        break;
                    case NotifyCollectionChangedAction.Remove:
                        foreach (var item in e.OldItems)
                        {
                            if (item is AdauBasedChannelMeter meterChannel)
                            {
                                MetersChannels.Remove(meterChannel);
                            }
                            else
                            {
                                OthersChannels.Remove((AdauBasedChannel)item);
                            }
                        }
                        break;
                    // Reset carries no OldItems, so the module whose collection sent the event is
                    // looked up and all its entries are dropped by Module.Index. For example, a
                    // reset of module 2 removes every listed channel with Module.Index 2 and keeps
                    // the rest.
                    case NotifyCollectionChangedAction.Reset:
                        // ReSharper disable once InconsistentNaming
                        foreach (var item in (DataContext as AdauBased).Modules)
                        {
                            if (item.Channels == sender)
                            {
                                // Iterates a snapshot so entries can be removed from the live list
                                // during the loop.
                                foreach (var channel in MetersChannels.ToArray())
                                {
                                    if (channel.Module.Index == item.Index)
                                    {
                                        MetersChannels.Remove(channel);
                                    }
                                }
                                foreach (var channel in OthersChannels.ToArray())
                                {
                                    if (channel.Module.Index == item.Index)
                                    {
                                        OthersChannels.Remove(channel);
                                    }
                                }
                                // Stops at the first module whose collection matches the sender.
                                break;
                            }
                        }
                        break;
                    default:
                        break;
                }
            };
            // On the dispatcher thread the change runs at once; a change raised on another thread
            // is queued at Background priority instead of touching the bound lists off-thread.
            if (Dispatcher.Thread == Thread.CurrentThread)
            {
                exec();
            }
            else
            {
                Dispatcher.BeginInvoke(exec, DispatcherPriority.Background);
            }
        }

        /// <summary>
        /// Starts impedance learning on the AdauBased context and does nothing when the context is
        /// of another type.
        /// </summary>
        private void OnButtonRefreshReferenceImpedanceClick(object sender, RoutedEventArgs e)
        {
            if (DataContext is AdauBased module)
            {
                module.ImpedanceStartLearning();
            }
        }

        /// <summary>
        /// Used while loading a new context, with the same dispatcher rule as the change handler.
        /// </summary>
        private void AddMeterChannel(AdauBasedChannelMeter item)
        {
            Action exec = () => {
                MetersChannels.AddSorted(item, ChannelComparer.Default);
            };
            if (Dispatcher.Thread == Thread.CurrentThread)
            {
                exec();
            }
            else
            {
                Dispatcher.BeginInvoke(exec, DispatcherPriority.Background);
            }
        }

        private void AddChannel(AdauBasedChannel item)
        {
            Action exec = () => {
                OthersChannels.AddSorted(item, ChannelComparer.Default);
            };
            if (Dispatcher.Thread == Thread.CurrentThread)
            {
                exec();
            }
            else
            {
                Dispatcher.BeginInvoke(exec, DispatcherPriority.Background);
            }
        }

        /// <summary>
        /// Copies the toggle's state to the context's IsInSafeMode, reading an indeterminate (null)
        /// state as false.
        /// </summary>
        private void OnSafeModeButtonChecked(object sender, RoutedEventArgs e)
        {
            ((DalroVio.Entities.RemoteableEntity)DataContext).IsInSafeMode = (sender as LightedToggleButton).IsChecked.GetValueOrDefault();
        }
    }
}
