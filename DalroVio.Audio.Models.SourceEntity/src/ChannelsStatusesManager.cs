/*
 * Keeps the status of registered SourceChannel objects (Online, Offline or DeviceOffline) in step
 * with the Dante transmitter channels that DanteApiManager reports. A single lazily created
 * instance subscribes to API start and stop events and to device add and remove events. It also
 * listens to each device's channel add and remove events and to each transmitter's
 * PropertyChanged, and maps every change back to known channels matched by root entity name and
 * channel name. Callers register channels through AddChannel and unregister them through
 * RemoveChannel or RemoveSourceEntity, which keep a per-source count so a source's name handler is
 * attached with its first channel and detached after its last. In AddChannel and RemoveChannel the
 * channel list lock is taken before the count lock.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using DalroVio.BaseImplementations;
using DalroVio.ComponentModel;
using DalroVio.Entities.Enums;
using DalroVio.Audio.Entities.SourceEntities;
using DalroVio.Extensions;
using DalroVio.Wrapper.Audinate;
using DalroVio.Wrapper.Audinate.Events;
using DalroVio.Wrapper.Audinate.Models;

namespace DalroVio.Audio.Models.SourceEntity
{
    public class ChannelsStatusesManager
    {
        private static ChannelsStatusesManager m_istance;
        /// <summary>
        /// Created on first read, so the constructor, with its DanteApiManager subscriptions and
        /// device walk, runs only when the instance is first needed.
        /// </summary>
        public static ChannelsStatusesManager Istance
        {
            get { return m_istance ?? (m_istance = new ChannelsStatusesManager()); }
        }

        /// <summary>
        /// Mirrors whether the Dante API is running; updateChannelStatus uses it to choose Offline
        /// (session up, transmitter missing) or DeviceOffline (no session).
        /// </summary>
        public static bool IsDanteSession { get; private set; }

        /// <summary>
        /// Registered channels; every event-driven status update searches this list, and only
        /// AddChannel and RemoveChannel change it.
        /// </summary>
        private readonly DalroVio.Collections.Threading.ThreadSafeList<SourceChannel> m_knwonChannels;

        /// <summary>
        /// Registered channel count per source entity; an entry exists only while its count is
        /// above zero, and its presence decides whether parent_PropertyChanged is attached.
        /// </summary>
        private readonly DalroVio.Collections.Threading.ThreadSafeDictionary<ISourceEntity, int> m_knwonSourcesChannelsCount;

        private ChannelsStatusesManager()
        {
            m_knwonChannels = new DalroVio.Collections.Threading.ThreadSafeList<SourceChannel>();
            m_knwonSourcesChannelsCount = new DalroVio.Collections.Threading.ThreadSafeDictionary<ISourceEntity, int>();
            // Seeded from the API's current state so channels registered before any Started event
            // still get the right Offline or DeviceOffline status.
            IsDanteSession = DanteApiManager.Instance.Active;

            DanteApiManager.Instance.Started += DanteApiManager_Started;
            DanteApiManager.Instance.Stopped += DanteApiManager_Stopped;
            DanteApiManager.Instance.DanteDeviceAdded += DanteApiManager_DanteDeviceAdded;
            DanteApiManager.Instance.DanteDeviceRemoved += DanteApiManager_DanteDeviceRemoved;

            // Devices already present when the instance is built raise no DanteDeviceAdded, so
            // they are monitored here directly.
            foreach (DanteDevice device in DanteApiManager.Instance.Devices)
            {
                startMonitorDevice(device);
            }
        }

        /// <summary>
        /// Every known channel becomes DeviceOffline without any transmitter lookup, since the
        /// session is gone.
        /// </summary>
        private void DanteApiManager_Stopped(object sender, EventArgs eventArgs)
        {
            IsDanteSession = false;
            foreach (SourceChannel channel in m_knwonChannels)
            {
                channel.UpdateStatus(SourceChannelStatus.DeviceOffline);
            }
        }

        /// <summary>
        /// On start each channel is re-resolved through updateChannelStatus rather than set Online,
        /// because only channels with a matching transmitter should come online.
        /// </summary>
        private void DanteApiManager_Started(object sender, ValueEventArgs<string[]> eventArgs)
        {
            IsDanteSession = true;
            foreach (SourceChannel channel in m_knwonChannels)
            {
                updateChannelStatus(channel);
            }
        }

        private void DanteApiManager_DanteDeviceRemoved(object sender, ValueEventArgs<DanteDevice> eventArgs)
        {
            stopMonitorDevice(eventArgs.Value);
        }

        private void DanteApiManager_DanteDeviceAdded(object sender, ValueEventArgs<DanteDevice> eventArgs)
        {
            startMonitorDevice(eventArgs.Value);
        }

        /// <summary>
        /// Only a Label change matters, since channels are matched by label; channels whose root
        /// entity name equals the transmitter's parent name are then re-resolved.
        /// </summary>
        private void tx_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(TxChannel.Label))
            {
                var tx = sender as TxChannel;
                if (tx == null) return;

                foreach (SourceChannel channel in m_knwonChannels.Where(x => x.RootEntity.Name == tx.Parent.Name))
                {
                    updateChannelStatus(channel);
                }
            }
        }

        /// <summary>
        /// Non-transmitter channels are ignored; the sender is cast to DanteDevice, so this handler
        /// relies on being attached only to devices.
        /// </summary>
        private void device_ChannelRemoved(object sender, ValueEventArgs<BaseChannel> eventArgs)
        {
            var trasmitter = eventArgs.Value as TxChannel;
            if (trasmitter != null) stopMonitorChannel((DanteDevice)sender, trasmitter);
        }

        private void device_ChannelAdded(object sender, ValueEventArgs<BaseChannel> eventArgs)
        {
            var trasmitter = eventArgs.Value as TxChannel;
            if (trasmitter != null) startMonitorChannel((DanteDevice)sender, trasmitter);
        }

        /// <summary>
        /// Reacts only to Name changes raised with PropertyChangedEventArgs&lt;string&gt;. Renaming
        /// a source re-resolves all its channels, because lookup uses the root entity name.
        /// </summary>
        private void parent_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs evt)
        {
            var e = evt as PropertyChangedEventArgs<string>;
            var source = sender as ISourceEntity;

            if (source == null || e == null || e.PropertyName != nameof(ISourceEntity.Name)) return;

            using (var token = m_knwonChannels.Lock.CreateUpgradeableReadToken())
            {
                token.Acquire();
                foreach (var chan in m_knwonChannels.Where(c => c.RootEntity == sender))
                {
                    updateChannelStatus(chan);
                }
            }
        }

        /// <summary>
        /// Renaming a channel changes its lookup key, so its status is recomputed; the Contains
        /// check skips channels no longer registered.
        /// </summary>
        private void channel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs evt)
        {
            var e = evt as PropertyChangedEventArgs<string>;
            var channel = sender as SourceChannel;

            if (channel == null || e == null || e.PropertyName != nameof(SourceChannel.Name)) return;

            using (var token = m_knwonChannels.Lock.CreateUpgradeableReadToken())
            {
                token.Acquire();
                if (m_knwonChannels.Contains(channel)) updateChannelStatus(channel);
            }
        }

        /// <summary>
        /// Marks Online every known channel whose name equals the transmitter label and whose root
        /// entity name equals the device name; channels matching nothing keep their status.
        /// </summary>
        private void startMonitorChannel(DanteDevice device, TxChannel trasmitter)
        {
            trasmitter.PropertyChanged += tx_PropertyChanged;
            using (var token = m_knwonChannels.Lock.CreateUpgradeableReadToken())
            {
                token.Acquire();
                var channels = m_knwonChannels.Where(c => c.Name == trasmitter.Label && c.RootEntity.Name == device.Name);
                foreach (var chan in channels)
                {
                    chan.UpdateStatus(SourceChannelStatus.Online);
                }
            }
        }

        /// <summary>
        /// Channel add and remove events are subscribed first so later transmitters are handled,
        /// then the transmitters the device already exposes are processed.
        /// </summary>
        private void startMonitorDevice(DanteDevice device)
        {
            device.ChannelAdded += device_ChannelAdded;
            device.ChannelRemoved += device_ChannelRemoved;

            foreach (TxChannel trasmitter in device.TxChannels)
            {
                startMonitorChannel(device, trasmitter);
            }
        }

        /// <summary>
        /// Matching channels become Offline rather than DeviceOffline, as the Dante session itself
        /// may still be running.
        /// </summary>
        private void stopMonitorChannel(DanteDevice device, TxChannel trasmitter)
        {
            trasmitter.PropertyChanged -= tx_PropertyChanged;
            using (var token = m_knwonChannels.Lock.CreateUpgradeableReadToken())
            {
                token.Acquire();
                var channels = m_knwonChannels.Where(c => c.Name == trasmitter.Label && c.RootEntity.Name == device.Name);
                foreach (var chan in channels)
                {
                    chan.UpdateStatus(SourceChannelStatus.Offline);
                }
            }
        }

        /// <summary>
        /// Unsubscribes the device and then marks each of its current transmitters' matching
        /// channels Offline.
        /// </summary>
        private void stopMonitorDevice(DanteDevice device)
        {
            device.ChannelAdded -= device_ChannelAdded;
            device.ChannelRemoved -= device_ChannelRemoved;

            foreach (TxChannel trasmitter in device.TxChannels)
            {
                stopMonitorChannel(device, trasmitter);
            }
        }

        /// <summary>
        /// Example: a channel named X under a source named Y is Online if TryGetTrasmitter finds
        /// transmitter X on device Y; otherwise it is Offline during a Dante session and
        /// DeviceOffline outside one.
        /// </summary>
        private static void updateChannelStatus(SourceChannel channel)
        {
            TxChannel trasmitter;
            if (!DanteApiManager.Instance.TryGetTrasmitter(channel.RootEntity.Name, channel.Name, out trasmitter))
            {
                channel.UpdateStatus(IsDanteSession ? SourceChannelStatus.Offline : SourceChannelStatus.DeviceOffline);
                return;
            }

            channel.UpdateStatus(SourceChannelStatus.Online);
        }

        /// <summary>
        /// Aggiunge il canale alla global state.
        /// </summary>
        /// <param name="channel">Il SourceChannel da aggiungere.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public void AddChannel(SourceChannel channel)
        {
            // The channel list lock is held across the count update so counting and list insertion
            // happen together.
            using (var channelsToken = m_knwonChannels.Lock.CreateUpgradeableReadToken())
            {
                channelsToken.Acquire();
                using (var countToken = m_knwonSourcesChannelsCount.Lock.CreateUpgradeableReadToken())
                {
                    countToken.Acquire();
                    // First channel for this parent: the count starts at 0, and the handler is
                    // removed before being added so this class never attaches it twice.
                    if (!m_knwonSourcesChannelsCount.ContainsKey(channel.Parent))
                    {
                        m_knwonSourcesChannelsCount.Add(channel.Parent, 0);
                        channel.Parent.PropertyChanged -= parent_PropertyChanged;
                        channel.Parent.PropertyChanged += parent_PropertyChanged;
                    }
                    // Incremented on every call, so registering the same channel twice counts it
                    // twice and adds it twice to the list.
                    m_knwonSourcesChannelsCount[channel.Parent] = m_knwonSourcesChannelsCount[channel.Parent] + 1;
                }
                // Same remove-then-add pattern keeps a single channel handler if a channel is
                // registered again.
                channel.PropertyChanged -= channel_PropertyChanged;
                channel.PropertyChanged += channel_PropertyChanged;
                // Status is computed before the channel joins the list, so it enters already
                // resolved.
                updateChannelStatus(channel);
                m_knwonChannels.Add(channel);
            }
        }

        /// <summary>
        /// Rimuove il canale dalla global state.
        /// </summary>
        /// <param name="channel">Il SourceChannel da rimuovere.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public void RemoveChannel(SourceChannel channel)
        {
            using (var channelsToken = m_knwonChannels.Lock.CreateUpgradeableReadToken())
            {
                channelsToken.Acquire();
                // A channel not in the list is ignored and leaves counts untouched.
                if (!m_knwonChannels.Contains(channel)) return;

                using (var countToken = m_knwonSourcesChannelsCount.Lock.CreateUpgradeableReadToken())
                {
                    countToken.Acquire();
                    // A missing entry for a listed channel means the list and counts disagree,
                    // reported as InvalidDataException; a count dropping below zero is treated the
                    // same way.
                    if (!m_knwonSourcesChannelsCount.ContainsKey(channel.RootEntity))
                    {
                        throw new InvalidDataException("If channel was found in m_knwonChannels, its parent MUST be in m_knwonSourcesChannelsCount");
                    }

                    m_knwonSourcesChannelsCount[channel.RootEntity] = m_knwonSourcesChannelsCount[channel.RootEntity] - 1;
                    if (m_knwonSourcesChannelsCount[channel.RootEntity] < 0) throw new InvalidDataException("Desynched status");

                    // Last channel of this source: the name handler is detached and the entry
                    // dropped, so a later AddChannel re-attaches it.
                    if (m_knwonSourcesChannelsCount[channel.RootEntity] == 0)
                    {
                        channel.RootEntity.PropertyChanged -= parent_PropertyChanged;
                        m_knwonSourcesChannelsCount.Remove(channel.RootEntity);
                    }
                }
                channel.PropertyChanged -= channel_PropertyChanged;
                m_knwonChannels.Remove(channel);
            }
        }

        /// <summary>
        /// Rimuove tutti i canali di un sorgente dalla global state.
        /// </summary>
        /// <param name="source">La SourceEntity i cui canali vanno rimossi.</param>
        public void RemoveSourceEntity(SourceEntity source)
        {
            // Each channel is cast to SourceChannel and handed to RemoveChannel, which takes the
            // locks per channel; unregistered channels return early there.
            foreach (var channel in source.Channels)
            {
                RemoveChannel(channel as SourceChannel);
            }
        }
    }
}
