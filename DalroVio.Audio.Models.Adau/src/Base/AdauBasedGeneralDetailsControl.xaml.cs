/*
 * Keeps two sorted lists for the view, one of the meter channels and one of every other channel,
 * mirrored from the channel collections of each module in the bound model. When the data context
 * changes, the control unhooks the old model's module collections, empties both lists, hooks the
 * new model's collections and fills the lists from them. Later add, remove and reset notifications
 * from those collections update the lists through a shared step that runs inline on the UI thread
 * or is queued there at background priority. Two button handlers pass user actions straight to the
 * bound model.
 */
using DalroVio.Audio.Common.Comparers;
using DalroVio.Collections.ObjectModel;
using DalroVio.Entities;
using DalroVio.Extensions;
using System;
using System.Collections.Specialized;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace DalroVio.Audio.Models.Adau.Base
{
    public partial class AdauBasedGeneralDetailsControl
    {
        public static readonly DependencyProperty MetersChannelsProperty = DependencyProperty.Register("MetersChannels", typeof(SimpleObservableCollection<AdauBasedChannelMeter>), typeof(AdauBasedGeneralDetailsControl));

        public static readonly DependencyProperty OthersChannelsProperty = DependencyProperty.Register("OthersChannels", typeof(SimpleObservableCollection<AdauBasedChannel>), typeof(AdauBasedGeneralDetailsControl));

        /// <summary>
        /// The lists are created after the event is hooked and after InitializeComponent, so
        /// bindings see empty collections until a model arrives.
        /// </summary>
        public AdauBasedGeneralDetailsControl()
        {
            InitializeComponent();

            DataContextChanged += OnDataContextChanged;

            MetersChannels = new SimpleObservableCollection<AdauBasedChannelMeter>();
            OthersChannels = new SimpleObservableCollection<AdauBasedChannel>();
        }

        /// <summary>
        /// Gets or sets the meters.
        /// </summary>
        /// <value>
        /// The meters.
        /// </value>
        public SimpleObservableCollection<AdauBasedChannelMeter> MetersChannels
        {
            get { return (SimpleObservableCollection<AdauBasedChannelMeter>)GetValue(MetersChannelsProperty); }
            set { SetValue(MetersChannelsProperty, value); }
        }

        /// <summary>
        /// Gets or sets the others channels.
        /// </summary>
        /// <value>
        /// The others channels.
        /// </value>
        public SimpleObservableCollection<AdauBasedChannel> OthersChannels
        {
            get { return (SimpleObservableCollection<AdauBasedChannel>)GetValue(OthersChannelsProperty); }
            set { SetValue(OthersChannelsProperty, value); }
        }

        /// <summary>
        /// A context that is not an AdauBased leaves both lists empty with nothing subscribed.
        /// Unhooking the old modules first stops their later notifications from editing lists that
        /// now belong to the new model.
        /// </summary>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var oldModel = e.OldValue as AdauBased;
            var newModel = e.NewValue as AdauBased;

            if (oldModel != null)
            {
                foreach (var module in oldModel.Modules)
                {
                    module.Channels.CollectionChanged -= OnChannelsCollectionChanged;
                }
            }

            MetersChannels.Clear();
            OthersChannels.Clear();

            if (newModel != null)
            {
                foreach (var module in newModel.Modules)
                {
                    module.Channels.CollectionChanged += OnChannelsCollectionChanged;

                    foreach (var item in module.Channels)
                    {
                        // Each existing channel is sorted into exactly one list: meters by type,
                        // everything else into the others list.
                        if (item is AdauBasedChannelMeter meter)
                        {
                            AddMeterChannel(meter);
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
        /// Only Add, Remove and Reset are handled; Replace and Move notifications change nothing.
        /// The lambda captures the event arguments, so a queued run still sees the items of its own
        /// notification.
        /// </summary>
        private void OnChannelsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            void work()
            {
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        foreach (var item in e.NewItems)
                        {
                            if (item is AdauBasedChannelMeter)
                            {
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
                            if (item is AdauBasedChannelMeter)
                            {
                                MetersChannels.Remove(item as AdauBasedChannelMeter);
                            }
                            else
                            {
                                OthersChannels.Remove(item as AdauBasedChannel);
                            }
                        }
                        break;
                    // A reset carries no old items, so the sender is matched against the current
                    // model's modules to find whose channels were cleared. This cast assumes the
                    // data context is still an AdauBased when the work runs.
                    case NotifyCollectionChangedAction.Reset:
                        foreach (var module in ((AdauBased)DataContext).Modules)
                        {
                            if (module.Channels == sender)
                            {
                                // Iterating a snapshot lets entries be removed from the list while
                                // walking it. Entries are matched by module index, so a channel of
                                // module 2 is removed only when the reset came from module 2's
                                // collection.
                                foreach (var meter in MetersChannels.ToArray())
                                {
                                    if (meter.Module.Index == module.Index)
                                    {
                                        MetersChannels.Remove(meter);
                                    }
                                }

                                foreach (var item in OthersChannels.ToArray())
                                {
                                    if (item.Module.Index == module.Index)
                                    {
                                        OthersChannels.Remove(item);
                                    }
                                }

                                // The first matching module ends the work, so no other module's
                                // channels are checked.
                                return;
                            }
                        }
                        break;
                }
            }

            // Notifications raised on another thread are queued to the UI thread at background
            // priority, so they are applied later and in queue order, not at once.
            if (Dispatcher.Thread == Thread.CurrentThread)
            {
                work();
            }
            else
            {
                Dispatcher.BeginInvoke(work, DispatcherPriority.Background);
            }
        }

        /// <summary>
        /// The click does nothing unless the data context is an AdauBased.
        /// </summary>
        private void OnButtonRefreshReferenceImpedanceClick(object sender, RoutedEventArgs e)
        {
            if (DataContext is AdauBased amplifier)
            {
                amplifier.ImpedanceStartLearning();
            }
        }

        /// <summary>
        /// Uses the same inline-or-queued dispatch as the notification handler; the data context
        /// change usually arrives on the UI thread, so the add runs at once.
        /// </summary>
        private void AddMeterChannel(AdauBasedChannelMeter item)
        {
            void work()
            {
                MetersChannels.AddSorted(item, ChannelComparer.Default);

            }

            if (Dispatcher.Thread == Thread.CurrentThread)
            {
                work();
            }
            else
            {
                Dispatcher.BeginInvoke(work, DispatcherPriority.Background);
            }
        }

        private void AddChannel(AdauBasedChannel item)
        {
            void work()
            {
                OthersChannels.AddSorted(item, ChannelComparer.Default);
            }
            if (Dispatcher.Thread == Thread.CurrentThread)
            {
                work();
            }
            else
            {
                Dispatcher.BeginInvoke(work, DispatcherPriority.Background);
            }
        }

        /// <summary>
        /// An unset IsChecked becomes false through GetValueOrDefault. The cast assumes the data
        /// context is a RemoteableEntity.
        /// </summary>
        private void OnSafeModeButtonChecked(object sender, RoutedEventArgs e)
        {
            ((RemoteableEntity)DataContext).IsInSafeMode = SafeModeButton.IsChecked.GetValueOrDefault();
        }
    }
}
