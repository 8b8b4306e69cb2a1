using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using DalroVio.Wrapper.Audinate.Events;
using DalroVio.Wrapper.Audinate.Internal;
using DalroVio.Wrapper.Audinate.Models.Internal;

namespace DalroVio.Wrapper.Audinate.Models
{
    /// <summary>
    /// Represents a Dante or AES67-backed device known by the Audinate controller.
    /// </summary>
    /// <remarks>
    /// This type holds both discovered device state and user-created offline devices. Mutating methods are
    /// synchronized because discovery updates and application calls can occur on different threads.
    /// </remarks>
    public class DanteDevice : ObservableObject
    {
        /// <summary>
        /// Receive and transmit lists have separate locks so one can be updated without blocking
        /// the other. Device properties outside the lists are not guarded.
        /// </summary>
        private readonly object m_rxGate = new();
        private readonly List<RxChannel> m_rxChannels;
        private readonly object m_txGate = new();
        private readonly List<TxChannel> m_txChannels;
        private IPAddress? m_ipAddress;
        private bool m_isReachable;
        private uint m_port;

        /// <summary>
        /// Gets the shared empty device instance used when a nullable Dante device value needs to be represented safely.
        /// </summary>
        public static readonly DanteDevice Empty = new (string.Empty)
        {
            IsReachable = true
        };

        /// <summary>
        /// Occurs after a channel is added to the device model.
        /// </summary>
        public event EventHandler<ValueEventArgs<BaseChannel>>? ChannelAdded;

        /// <summary>
        /// Occurs after a channel is removed from the device model.
        /// </summary>
        public event EventHandler<ValueEventArgs<BaseChannel>>? ChannelRemoved;

        /// <summary>
        /// Occurs before a channel is removed during discovery synchronization.
        /// </summary>
        /// <remarks>
        /// If an event handler sets <see cref="CancellableValueEventArgs{T}.Cancel"/> to <see langword="true"/>,
        /// the channel is retained as offline-capable and marked with the negative <see cref="BaseChannel.Id"/> sentinel.
        /// </remarks>
        public event EventHandler<CancellableValueEventArgs<BaseChannel>>? ChannelRemoving;

        /// <summary>
        /// Occurs when discovery synchronization changes the number of transmit channels.
        /// </summary>
        public event EventHandler<UpdatedEventArgs<int>>? NumberOfTxChannelsChangedOnUpdate;

        /// <summary>
        /// Occurs when an existing transmit channel label is changed.
        /// </summary>
        public event EventHandler<UpdatedEventArgs<string>>? TxChannelLabelUpdated;

        /// <summary>
        /// Occurs when an existing transmit channel name is changed.
        /// </summary>
        public event EventHandler<UpdatedEventArgs<string>>? TxChannelNameUpdated;

        /// <summary>
        /// Gets a value indicating whether this device was created by user code instead of discovered on the network.
        /// </summary>
        public bool CreatedByUser { get; internal set; }

        /// <summary>
        /// Gets the IP address reported for the device, when available.
        /// </summary>
        public IPAddress? IpAddress
        {
            get => this.m_ipAddress;
            private set => SetField(ref this.m_ipAddress, value);
        }

        /// <summary>
        /// Gets a value indicating whether this instance is the shared <see cref="Empty"/> sentinel.
        /// </summary>
        private bool IsEmpty => ReferenceEquals(this, Empty);

        /// <summary>
        /// Gets a value indicating whether the device is currently reachable.
        /// Offline user-created devices use <see langword="false"/>.
        /// </summary>
        public bool IsReachable
        {
            get => this.m_isReachable;
            private set => SetField(ref this.m_isReachable, value);
        }

        /// <summary>
        /// Gets the manufacturer identifier reported by the device.
        /// </summary>
        public string? ManufacturerId { get; internal set; }

        /// <summary>
        /// Gets the user-visible device name.
        /// </summary>
        public string Name { get; internal set; }

        /// <summary>
        /// Gets the UDP control port reported for the device.
        /// </summary>
        public uint Port
        {
            get => this.m_port;
            private set => SetField(ref this.m_port, value);
        }

        /// <summary>
        /// Gets a snapshot of the receive channels currently known for this device.
        /// </summary>
        /// <remarks>
        /// A snapshot is returned so callers can enumerate the channels without holding the device channel lock.
        /// </remarks>
        public IReadOnlyList<RxChannel> RxChannels
        {
            get
            {
                lock (m_rxGate)
                {
                    // Copied under the lock. The snapshot does not follow later changes, but the
                    // channel objects in it are the live ones.
                    return m_rxChannels.ToArray();
                }
            }
        }

        /// <summary>
        /// Gets a snapshot of the transmit channels currently known for this device.
        /// </summary>
        /// <remarks>
        /// A snapshot is returned so callers can enumerate the channels without holding the device channel lock.
        /// </remarks>
        public IReadOnlyList<TxChannel> TxChannels
        {
            get
            {
                lock (m_txGate)
                {
                    return m_txChannels.ToArray();
                }
            }
        }

        /// <summary>
        /// Every constructor path goes through here, so both lists exist before any channel code
        /// runs. The shared Empty instance is also built here.
        /// </summary>
        private DanteDevice(string name)
        {
            Name = name;

            m_rxChannels = new List<RxChannel>();
            m_txChannels = new List<TxChannel>();
        }

        internal DanteDevice(DanteDeviceStruct device) : this(NativeMarshalling.ToUtf8String(device.name))
        {
            // Native device snapshots can contain null optional arrays; non-null referenced arrays are copied into the managed model.
            if (device.txChannels is not null)
            {
                // Take stops at the reported count. A shorter array yields only its own elements.
                m_txChannels.AddRange(device.txChannels.Take((int)device.numberOfTxChannels)
                    .Select(channel => new TxChannel(this, channel)));
            }

            if (device.rxChannels is not null)
            {
                m_rxChannels.AddRange(device.rxChannels.Take((int)device.numberOfRxChannels)
                    .Select(channel => new RxChannel(this, channel)));
            }

            // The channels just added are then matched by Id and updated, so this call adds none
            // again.
            UpdateDeviceInfos(device);
        }

        internal DanteDevice(string name, bool createdByUser) : this(name)
        {
            // Name has already been assigned by the chained constructor when this throws for a
            // null or empty name.
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(nameof(name), "Dante device name must not be null and not empty");
            }

            CreatedByUser = createdByUser;
        }

        /// <summary>
        /// Builds transmit channels labelled "0", "1" and so on. Example: Channels 8 and
        /// LastRealChannels 6 give Ids 0 to 7, with "6" and "7" user-created.
        /// </summary>
        internal DanteDevice(AES67Flow flow) : this(flow.Name)
        {
            IsReachable = flow.IsReachable;
            CreatedByUser = flow.CreatedByUser;
            for (uint i = 0; i < flow.Channels; i++)
            {
                // The list starts empty, so each call creates a new channel. Appending in index
                // order leaves the Ids ascending.
                var created = AddOfflineDeviceTxChannel(i.ToString());
                created.CreatedByUser = i >= flow.LastRealChannels;
                created.Id = (int)i;
            }
        }

        private void throwIfEmpty()
        {
            if (IsEmpty)
            {
                throw new InvalidOperationException("The shared Empty device is read-only and cannot be modified.");
            }
        }

        /// <summary>
        /// Converts the device to an offline user-created model.
        /// </summary>
        internal void BecomeOffline()
        {
            // Only the device flags change; existing channels keep their Ids and state.
            CreatedByUser = true;
            IsReachable = false;
        }

        /// <summary>
        /// Synchronizes transmit-channel visibility with the public channel count advertised by a connected AES67 flow.
        /// </summary>
        /// <param name="flow">The AES67 flow whose public channel count should drive this receiver-side device.</param>
        internal void SyncToFlow(AES67Flow flow)
        {
            CreatedByUser = flow.CreatedByUser;
            IsReachable = flow.IsReachable;

            lock (m_txGate)
            {
                // Channels are matched by position, not label. An existing channel keeps its label
                // and gets only a new Id and created-by-user flag. AddOfflineDeviceTxChannel takes
                // m_txGate again, which is allowed because Monitor locks are reentrant.
                for (int i = 0; i < flow.Channels; i++)
                {
                    var currentChannel = m_txChannels.ElementAtOrDefault(i);
                    currentChannel ??= AddOfflineDeviceTxChannel(i.ToString());
                    currentChannel.CreatedByUser = i >= flow.LastRealChannels;
                    currentChannel.Id = i;
                }

                // Channels past the public count are dropped without ChannelRemoving, so no
                // handler can keep them. Example: going from 8 to 4 public channels removes
                // positions 4 to 7.
                var remaining = m_txChannels.Skip((int)flow.Channels).ToList();
                foreach (var whatMustBeRemoved in remaining)
                {
                    m_txChannels.Remove(whatMustBeRemoved);
                    OnChannelRemoved(whatMustBeRemoved);
                }
            }
        }

        /// <summary>
        /// Applies a native discovery snapshot to this device. It can even clear the device.
        /// </summary>
        /// <remarks>
        /// Existing managed channel instances are reused when their current ID, created-by-user state, or label/name
        /// matches the native snapshot; missing channels are added in sorted order and stale unconfigured channels are removed, unless a handler asks to keep them offline.
        /// </remarks>
        /// <param name="device">The discovered native device snapshot.</param>
        internal void UpdateDeviceInfos(DanteDeviceStruct device)
        {
            IpAddress = IPAddress.TryParse(NativeMarshalling.ToUtf8String(device.ipAddress), out var ip) ? ip : null;
            Port = device.port;
            IsReachable = device.reachable;

            lock (m_txGate)
            {
                // Captured before adds and removals to detect a changed total.
                var oldCount = m_txChannels.Count;
                var foundIds = new List<int>();
                // When the array is null, foundIds stays empty and every discovered channel with
                // Id >= 0 becomes a removal candidate. This is how a snapshot can clear the
                // device.
                if (device.txChannels is not null)
                {
                    foreach (var channelInfo in device.txChannels.Take((int)device.numberOfTxChannels))
                    {
                        var newLabel = NativeMarshalling.ToUtf8String(channelInfo.label);
                        var newName = NativeMarshalling.ToUtf8String(channelInfo.name);
                        // Matches by native Id. A user-created channel, or one kept with a
                        // negative Id, can also match by label, or by the native name when the
                        // native label is empty. This lets an offline channel be reattached to the
                        // discovered one.
                        var currentChannel = m_txChannels.FirstOrDefault(x => x.Id == channelInfo.id || ((x.CreatedByUser || x.Id < 0) && (x.Label.Equals(newLabel) || (string.IsNullOrEmpty(newLabel) && x.Label.Equals(newName)))));
                        if (currentChannel is not null)
                        {
                            // Raised before UpdateChannelInfos so the channel still holds the old
                            // name passed as the old value.
                            if (!newName.Equals(currentChannel.Name))
                            {
                                OnTxChannelNameUpdated(currentChannel.Name, newName);
                            }

                            currentChannel.UpdateChannelInfos(channelInfo);
                        }
                        else
                        {
                            currentChannel = new TxChannel(this, channelInfo);
                            // New discovered channels go to an Id-ordered position. Offline
                            // channels from AddOfflineDeviceTxChannel are appended instead.
                            m_txChannels.AddSorted(currentChannel, Utils.BaseChannelComparer);
                            OnChannelAdded(currentChannel);
                        }

                        foundIds.Add((int)channelInfo.id);
                    }
                }

                // Only discovered channels that are no longer reported are candidates for removal.
                foreach (var whatMustBeRemoved in m_txChannels.Where(x => !x.CreatedByUser && x.Id >= 0 && !foundIds.Contains(x.Id)).ToList())
                {
                    // A kept channel gets Id -1. That excludes it from later removal passes and
                    // lets it be matched by label when reported again. The count stays the same,
                    // so no count event fires for it.
                    if (OnChannelRemoving(whatMustBeRemoved))
                    {
                        // Still letting the channel exist with an invalid id
                        whatMustBeRemoved.Id = -1;
                    }
                    else
                    {
                        m_txChannels.Remove(whatMustBeRemoved);
                        OnChannelRemoved(whatMustBeRemoved);
                    }
                }

                // If number of channels changed, firing the event to notify it
                if (oldCount != m_txChannels.Count)
                {
                    // Only totals are compared: one channel added and one removed in the same
                    // update raises nothing.
                    OnNumberOfTxChannelsChangedOnUpdate(oldCount, m_txChannels.Count);
                }
            }

            lock (m_rxGate)
            {
                // Receive channels match only by Id and have no ChannelRemoving or user-created
                // exemption. Every receive channel missing from the snapshot is removed, and all
                // of them are removed when the array is null.
                var foundIds = new List<int>();
                if (device.rxChannels is not null)
                {
                    foreach (var channelInfo in device.rxChannels.Take((int)device.numberOfRxChannels))
                    {
                        var currentChannel = m_rxChannels.FirstOrDefault(x => x.Id == channelInfo.id);
                        if (currentChannel is not null)
                        {
                            currentChannel.UpdateChannelInfos(channelInfo);
                        }
                        else
                        {
                            currentChannel = new RxChannel(this, channelInfo);
                            m_rxChannels.AddSorted(currentChannel, Utils.BaseChannelComparer);
                            OnChannelAdded(currentChannel);
                        }

                        foundIds.Add((int)channelInfo.id);
                    }
                }

                foreach (var whatMustBeRemoved in m_rxChannels.Where(x => !foundIds.Contains(x.Id)).ToList())
                {
                    m_rxChannels.Remove(whatMustBeRemoved);
                    OnChannelRemoved(whatMustBeRemoved);
                }
            }
        }

        protected void OnChannelAdded(BaseChannel channel)
        {
            ChannelAdded?.Invoke(this, new ValueEventArgs<BaseChannel>(channel));
        }

        protected void OnChannelRemoved(BaseChannel channel)
        {
            ChannelRemoved?.Invoke(this, new ValueEventArgs<BaseChannel>(channel));
        }

        /// <summary>
        /// Raises the <see cref="ChannelRemoving"/> event and returns whether a subscriber canceled the operation.
        /// </summary>
        protected bool OnChannelRemoving(BaseChannel channel)
        {
            // Same pattern as the flow: one shared args object, and the last handler's Cancel
            // value wins.
            var handler = ChannelRemoving;
            if (handler is null)
            {
                return false;
            }

            var args = new CancellableValueEventArgs<BaseChannel>(channel);
            handler(this, args);
            return args.Cancel;
        }

        protected void OnNumberOfTxChannelsChangedOnUpdate(int oldCount, int newCount)
        {
            NumberOfTxChannelsChangedOnUpdate?.Invoke(this, new UpdatedEventArgs<int>(oldCount, newCount));
        }

        protected void OnTxChannelLabelUpdated(string oldLabel, string newLabel)
        {
            TxChannelLabelUpdated?.Invoke(this, new UpdatedEventArgs<string>(oldLabel, newLabel));
        }

        protected void OnTxChannelNameUpdated(string oldName, string newName)
        {
            TxChannelNameUpdated?.Invoke(this, new UpdatedEventArgs<string>(oldName, newName));
        }

        /// <summary>
        /// Adds an offline TX channel.
        /// If the device is unreachable and a user created channel with the same label or name already exists, the existing channel is returned.
        /// </summary>
        /// <param name="label">The logical label to set to the new channel.</param>
        /// <returns>The new or existing offline device TX channel.</returns>
        public TxChannel AddOfflineDeviceTxChannel(string label)
        {
            // Throws for the shared Empty device before taking the lock.
            throwIfEmpty();
            lock (m_txGate)
            {
                // An existing channel is reused only while the device is unreachable. A reachable
                // device always gets a new channel, even for a duplicate label.
                var currentChannel = m_txChannels.FirstOrDefault(c =>
                    !IsReachable && c.CreatedByUser && 
                    (c.Label.Equals(label) ||
                     c.Name.Equals(label)));
                if (currentChannel is null)
                {
                    currentChannel = TxChannel.CreateOfflineChannel(this, label);
                    // Appended rather than sorted; offline channels have no discovery Id to order
                    // by.
                    m_txChannels.Add(currentChannel);
                    OnChannelAdded(currentChannel);
                }

                return currentChannel;
            }
        }

        /// <summary>
        /// Checks if a channel label exists on the device (dante or user created for an offline device)
        /// </summary>
        /// <param name="label">The channel label to search for</param>
        /// <returns>True if the channel label already exists.</returns>
        public bool AlreadyExistsTxChannelLabel(string label)
        {
            lock (m_txGate)
            {
                // Ordinal, case-sensitive match, unlike the case-insensitive filter in
                // GetTxChannelsLabel.
                return m_txChannels.Any(d => d.Label.Equals(label));
            }
        }

        /// <summary>
        /// Gets patching data for a target transmit channel label on this device.
        /// </summary>
        /// <param name="channelToPatch">The destination channel label, AES67 label, or channel name to patch.</param>
        /// <returns>Patching data that contains the target device name and channel label.</returns>
        public PatchingData GetPatchingData(string channelToPatch)
        {
            return new PatchingData(channelToPatch, Name, null);
        }

        /// <summary>
        /// Gets the list of tx channels label if they match the provided substring.
        /// </summary>
        /// <param name="filter">The matching string to search for in channel label.</param>
        /// <returns>The list of tx channels label name matching the filter.</returns>
        public IEnumerable<string> GetTxChannelsLabel(string filter)
        {
            lock (m_txGate)
            {
                // A blank or whitespace filter returns every label. ToList runs inside the lock so
                // the list is not enumerated after the lock is released.
                return string.IsNullOrWhiteSpace(filter)
                    ? m_txChannels.Select(c => c.Label).ToList()
                    : m_txChannels.Where(c => c.Label.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0).Select(c => c.Label).ToList();
            }
        }

        /// <summary>
        /// Renames the label of a user created tx channel for an offline device.
        /// </summary>
        /// <param name="oldLabel">The previous channel label to search for.</param>
        /// <param name="newLabel">The new label to replace the old one.</param>
        /// <returns>True if the channel was found with the provided label, False otherwise.</returns>
        public bool RelabelUserCreatedTxChannel(string oldLabel, string newLabel)
        {
            throwIfEmpty();
            lock (m_txGate)
            {
                // Matches only while the device is unreachable, and only on the label.
                var currentChannel = m_txChannels.FirstOrDefault(c =>
                    !IsReachable && c.CreatedByUser && c.Label.Equals(oldLabel));

                if (currentChannel is not null)
                {
                    // Label and Name both become newLabel. The name event reports oldLabel as the
                    // old name even if the name used to differ.
                    currentChannel.Label = newLabel;
                    currentChannel.Rename(newLabel);
                    OnTxChannelLabelUpdated(oldLabel, newLabel);
                    OnTxChannelNameUpdated(oldLabel, newLabel);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Removes a user created tx channel with a matching label for an offline device.
        /// </summary>
        /// <param name="label">The channel label to search for.</param>
        /// <returns>True if the channel was found with the provided label, False otherwise.</returns>
        public bool RemoveUserCreatedTxChannel(string label)
        {
            throwIfEmpty();
            lock (m_txGate)
            {
                // Unlike relabelling, this ignores reachability and also accepts channels kept
                // with a negative Id.
                var currentChannel = m_txChannels.FirstOrDefault(c =>
                    (c.CreatedByUser || c.Id < 0) && c.Label.Equals(label));

                if (currentChannel is null)
                    return false;

                m_txChannels.Remove(currentChannel);
                OnChannelRemoved(currentChannel);
                return true;
            }
        }

        /// <inheritdoc />
        /// <returns>A string detailing the device.</returns>
        public override string ToString()
        {
            // An unreachable device prints only its name, not its channels.
            if (!IsReachable)
            {
                return $"\n----\n{Name} is unreachable\n----\n";
            }

            // Goes through the snapshot properties, so each channel lock is held only while
            // copying.
            string tx = string.Join(string.Empty, TxChannels.Select(static x => x?.ToString() + "\n"));
            string rx = string.Join(string.Empty, RxChannels.Select(static x => x?.ToString() + "\n"));

            return $"\n----\nName: {Name}, ManufacturerId: {ManufacturerId}, Address: {IpAddress}:{Port}\nTX Channels:\n{tx}RX Channels:\n{rx}Reachable: {IsReachable}\n----\n";
        }
    }
}
