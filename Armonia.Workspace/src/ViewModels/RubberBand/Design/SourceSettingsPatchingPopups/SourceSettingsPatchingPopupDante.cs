/*
 * Lets the user patch the selected source channel to a transmitter. The transmitter is a Dante
 * device and one of its Tx channels or, when UseAES67 is set, an AES67 flow shown as a device
 * together with its channels. Two thread-safe lists back the pickers, and each list starts with a
 * shared empty entry that stands for "unpatched". While the popup is active, DanteApiManager
 * events keep the device list current, and choosing a device rebuilds the channel list. Selecting
 * a channel writes the transmitter and channel names back into the source channel and records that
 * device as the last valid one, against which later device picks are checked for a mismatch.
 * Offline, user-created devices and channels can also be added, renamed and deleted, with popups
 * for name conflicts and delete confirmation.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Armonia.Workspace.ViewModels.Wrappers;
using DalroVio;
using DalroVio.Audio.Entities.SourceEntities;
using DalroVio.Collections.LinqOverrides;
using DalroVio.Collections.Threading;
using DalroVio.Extensions;
using DalroVio.Globalization;
using DalroVio.Wrapper.Audinate;
using DalroVio.Wrapper.Audinate.Events;
using DalroVio.Wrapper.Audinate.Models;
using Armonia.Workspace.Localization;
using DalroVio.MVVM.Windows.Collections;

namespace Armonia.Workspace.ViewModels.RubberBand.Design.SourceSettingsPatchingPopups
{
    public class SourceSettingsPatchingPopupDante : SourceSettingsPatchingPopupBase
    {
        /// <summary>
        /// The source channel being patched. selectedDanteDeviceChannelChanged writes into it
        /// without a null check, so committing a channel selection assumes it is set.
        /// </summary>
        private ISourceChannel m_selectedSourceChannel;
        private DanteDeviceWrapper m_selectedDanteDevice;
        private TxChannelWrapper m_selectedDanteDeviceChannel;
        private bool m_danteDeviceMismatch;
        /// <summary>
        /// Device of the last committed patch. It is set when a non-empty channel is chosen and
        /// reset to the empty entry on unpatching or deletion. A new device pick is compared
        /// against it to raise DanteDeviceMismatch, and selectedSourceChannelChanged falls back to
        /// it when the source channel's transmitter is not listed.
        /// </summary>
        private DanteDeviceWrapper m_lastValidSelecteDanteDevice;
        /// <summary>
        /// Armed by ConfirmUnpatching and consumed by the next channel selection, which then clears
        /// the other channels of the same root entity. Any device change or source channel change
        /// disarms it.
        /// </summary>
        private bool m_confirmedDanteDeviceMismatch;
        /// <summary>
        /// Shown when a typed name or label is already in use; NewDeviceName carries the rejected
        /// text for the popup.
        /// </summary>
        private bool m_deviceNameAlreadyExistsShowPopup;
        private string m_newDeviceName;
        /// <summary>
        /// Sentinel first entry of the device list, meaning "no device". It is created once and
        /// reused by every rebuild, so comparisons against this field keep matching the entry the
        /// view shows.
        /// </summary>
        private readonly DanteDeviceWrapper m_emptyDanteDeviceWrapper;
        /// <summary>
        /// Text box whose edit was rejected for a duplicate name;
        /// CloseDeviceNameAlreadyExistsShowPopup gives it focus back and then forgets it.
        /// </summary>
        private TextBox m_textBoxToFocus;
        /// <summary>
        /// Sentinel first entry of the channel list; selecting it commits nothing to the source
        /// channel.
        /// </summary>
        private readonly TxChannelWrapper m_emptyTxChannelWrapper;
        private bool m_deleteItemShowPopup;
        /// <summary>
        /// Item waiting for delete confirmation, either a DanteDeviceWrapper or a TxChannelWrapper;
        /// ConfirmDeleteDevice dispatches on its type.
        /// </summary>
        private object m_itemToDelete;
        /// <summary>
        /// Written only through these private fields; the view binds to the read-only wrappers made
        /// from them in the constructor.
        /// </summary>
        private readonly ThreadSafeObservableCollection<DanteDeviceWrapper> m_danteDevices;
        private readonly ThreadSafeObservableCollection<TxChannelWrapper> m_danteDeviceChannels;
        private string m_nameToDelete;
        private bool m_showPowersoftDevices;
        /// <summary>
        /// Fixed at construction. It selects which manager events are subscribed, how the lists are
        /// filled, and how items are named, renamed and removed.
        /// </summary>
        public bool UseAES67 { get; }

        public override ISourceChannel SelectedSourceChannel
        {
            get
            {
                return m_selectedSourceChannel;
            }
            set
            {
                if (value == m_selectedSourceChannel)
                {
                    return;
                }

                // The field is set before the handler runs, because the handler reads it. The
                // handler may in turn change SelectedDanteDevice and SelectedDanteDeviceChannel
                // before this property's own notification is raised.
                m_selectedSourceChannel = value;
                selectedSourceChannelChanged();
                NotifyOfPropertyChange(nameof(SelectedSourceChannel));
            }
        }

        public ReadOnlyBindableCollection<DanteDeviceWrapper> DanteDevices { get; set; }
        public ReadOnlyBindableCollection<TxChannelWrapper> DanteDeviceChannels { get; set; }

        public DanteDeviceWrapper SelectedDanteDevice
        {
            get { return m_selectedDanteDevice; }
            set
            {
                if (m_selectedDanteDevice == value)
                    return;

                // The handler replaces a null value with the empty entry before the notification
                // below, so bindings do not see null here; it also rebuilds the channel list.
                m_selectedDanteDevice = value;
                selectedDanteDeviceChanged();

                NotifyOfPropertyChange(() => SelectedDanteDevice);
            }
        }

        public TxChannelWrapper SelectedDanteDeviceChannel
        {
            get { return m_selectedDanteDeviceChannel; }
            set
            {
                if (m_selectedDanteDeviceChannel == value)
                    return;

                // Setting a non-empty channel here patches the source channel at once; the handler
                // also carries out a confirmed unpatching of sibling channels.
                m_selectedDanteDeviceChannel = value;

                selectedDanteDeviceChannelChanged();
                NotifyOfPropertyChange(() => SelectedDanteDeviceChannel);
            }
        }

        public bool DanteDeviceMismatch
        {
            get { return m_danteDeviceMismatch; }
            set
            {
                if (m_danteDeviceMismatch == value)
                    return;

                m_danteDeviceMismatch = value;
                NotifyOfPropertyChange(() => DanteDeviceMismatch);
            }
        }

        public bool ConfirmedDanteDeviceMismatch
        {
            get { return m_confirmedDanteDeviceMismatch; }
            set
            {
                if (m_confirmedDanteDeviceMismatch == value)
                    return;

                m_confirmedDanteDeviceMismatch = value;
                NotifyOfPropertyChange(() => ConfirmedDanteDeviceMismatch);
            }
        }

        public bool DeviceNameAlreadyExistsShowPopup
        {
            get { return m_deviceNameAlreadyExistsShowPopup; }
            set
            {
                if (m_deviceNameAlreadyExistsShowPopup == value)
                    return;

                m_deviceNameAlreadyExistsShowPopup = value;
                NotifyOfPropertyChange(() => DeviceNameAlreadyExistsShowPopup);
            }
        }

        public string NewDeviceName
        {
            get { return m_newDeviceName; }
            set
            {
                if (m_newDeviceName == value)
                    return;

                m_newDeviceName = value;
                NotifyOfPropertyChange(() => NewDeviceName);
            }
        }

        public bool DeleteItemShowPopup
        {
            get { return m_deleteItemShowPopup; }
            set
            {
                if (m_deleteItemShowPopup == value)
                    return;

                m_deleteItemShowPopup = value;
                NotifyOfPropertyChange(() => DeleteItemShowPopup);
            }
        }

        public string NameToDelete
        {
            get { return m_nameToDelete; }
            set
            {
                if (m_nameToDelete == value)
                    return;

                m_nameToDelete = value;
                NotifyOfPropertyChange(() => NameToDelete);
            }
        }

        public bool ShowPowersoftDevices
        {
            get { return m_showPowersoftDevices; }
            set
            {
                if (m_showPowersoftDevices == value)
                    return;

                m_showPowersoftDevices = value;
                NotifyOfPropertyChange(() => ShowPowersoftDevices);
            }
        }

        public SourceSettingsPatchingPopupDante(Workspace currentWorkspace, bool useAES67) : base(currentWorkspace)
        {
            UseAES67 = useAES67;

            // The empty entries are not put into edit mode by any code here, so their Editing
            // starts false.
            m_emptyDanteDeviceWrapper = new DanteDeviceWrapper()
            {
                Device = DalroVio.Wrapper.Audinate.Models.DanteDevice.Empty,
                Editing = false
            };

            m_danteDevices = new ThreadSafeObservableCollection<DanteDeviceWrapper>();
            DanteDevices = m_danteDevices.AsReadOnlyBindable();
            m_danteDeviceChannels = new ThreadSafeObservableCollection<TxChannelWrapper>();
            DanteDeviceChannels = m_danteDeviceChannels.AsReadOnlyBindable();
            // Until a first patch is committed, the last valid device is the empty entry, which
            // keeps DanteDeviceMismatch false for the first device choice.
            m_lastValidSelecteDanteDevice = m_emptyDanteDeviceWrapper;

            m_emptyTxChannelWrapper = new TxChannelWrapper()
            {
                Channel = DalroVio.Wrapper.Audinate.Models.TxChannel.Empty,
                Editing = false
            };
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            // Events are attached before the list is filled, so the CollectionChanged handler
            // hooks the device entries added by updateDanteDevicesList.
            attachEvents();
            updateDanteDevicesList();
        }

        protected override void OnDeactivate(bool close)
        {
            // Unsubscribing from the manager singleton means its device and flow events no longer
            // change the lists while the popup is inactive.
            detachEvents();
            base.OnDeactivate(close);
        }

        public override void ClearSelection()
        {
            base.ClearSelection();
            // If a source channel is still selected, choosing the empty device also clears its
            // Dante transmitter and channel names through selectedDanteDeviceChanged. If the empty
            // device is already selected, the setter returns early and nothing is cleared.
            SelectedDanteDevice = m_emptyDanteDeviceWrapper;
            m_lastValidSelecteDanteDevice = m_emptyDanteDeviceWrapper;
            SelectedDanteDeviceChannel = null;
        }

        private void selectedSourceChannelChanged()
        {
            if (m_selectedSourceChannel != null)
            {
                // The device is matched by the source channel's DanteTransmitterName. A match with
                // an empty name, or no match at all, leaves the last valid device selected.
                DanteDeviceWrapper odevice = m_danteDevices.FirstOrDefault(d => d.Device.Name.Equals(m_selectedSourceChannel.DanteTransmitterName));
                SelectedDanteDevice = odevice != null && !string.IsNullOrEmpty(odevice.Device.Name) ? odevice : m_lastValidSelecteDanteDevice;

                // The channel is looked up in the list just rebuilt for that device, matching by
                // label or name. When the selection changes, committing it writes the label back.
                // For example, a source channel stored with channel name "01", whose channel is
                // labeled "Mic", ends up with "Mic".
                SelectedDanteDeviceChannel = m_danteDeviceChannels.FirstOrDefault(c => c.Channel.Label.Equals(m_selectedSourceChannel.DanteChannelName) ||
                    c.Channel.Name.Equals(m_selectedSourceChannel.DanteChannelName));
            }

            // Switching source channel discards an armed unpatching confirmation and closes the
            // name-conflict and delete popups.
            ConfirmedDanteDeviceMismatch = false;
            DeleteItemShowPopup = false;
            DeviceNameAlreadyExistsShowPopup = false;
        }

        private void selectedDanteDeviceChanged()
        {
            // Mismatch is true only when the last valid device and the new device are both real,
            // non-empty entries and they differ. In AES67 mode their names must differ too, so a
            // flow re-created under the same name, as AddNewOfflineDanteDeviceChannel does, is not
            // taken for another device. Example: the last patch is on device A and the user clicks
            // device B, so the mismatch is raised and no channel is preselected below.
            DanteDeviceMismatch = m_lastValidSelecteDanteDevice != m_emptyDanteDeviceWrapper && m_selectedDanteDevice != m_emptyDanteDeviceWrapper &&
                                       m_lastValidSelecteDanteDevice != null && m_selectedDanteDevice != null &&
                                       m_lastValidSelecteDanteDevice != m_selectedDanteDevice && (UseAES67 ? m_lastValidSelecteDanteDevice.Device.Name != m_selectedDanteDevice.Device.Name : true);

            // Picking the empty entry unpatches the source channel right away and forgets the last
            // valid device.
            if (m_selectedDanteDevice == m_emptyDanteDeviceWrapper && SelectedSourceChannel != null)
            {
                SelectedSourceChannel.DanteTransmitterName = DanteDevice.Empty.Name;
                SelectedSourceChannel.DanteChannelName = TxChannel.Empty.Label;
                m_lastValidSelecteDanteDevice = m_emptyDanteDeviceWrapper;
            }

            // Any device change disarms an earlier ConfirmUnpatching, so the confirmation only
            // applies to the device it was given for.
            ConfirmedDanteDeviceMismatch = false;

            // Null is turned into the empty entry here, after the mismatch check, so the channel
            // list is rebuilt with its empty entry instead of staying cleared.
            if (m_selectedDanteDevice == null)
                m_selectedDanteDevice = m_emptyDanteDeviceWrapper;

            updateDanteDeviceTxChannelsList();
            // With no mismatch, the source channel's current channel is preselected by label or
            // name. On a mismatch, the list is shown with nothing selected until the user confirms
            // or picks.
            if (SelectedSourceChannel != null && DanteDeviceMismatch == false)
                SelectedDanteDeviceChannel = m_danteDeviceChannels.FirstOrDefault(c => c.Channel.Label.Equals(SelectedSourceChannel.DanteChannelName) ||
                    c.Channel.Name.Equals(SelectedSourceChannel.DanteChannelName));
        }

        private void selectedDanteDeviceChannelChanged()
        {
            // Only a real channel commits. The shown device becomes the last valid one, and the
            // source channel gets the device name plus the channel label, or the channel name when
            // the label is empty. Choosing the empty entry or null writes nothing.
            if (m_selectedDanteDeviceChannel != null && m_selectedDanteDeviceChannel != m_emptyTxChannelWrapper)
            {
                m_lastValidSelecteDanteDevice = SelectedDanteDevice;
                m_selectedSourceChannel.DanteTransmitterName = SelectedDanteDevice.Device.Name;
                m_selectedSourceChannel.DanteChannelName = !string.IsNullOrEmpty(m_selectedDanteDeviceChannel.Channel.Label) ? m_selectedDanteDeviceChannel.Channel.Label : m_selectedDanteDeviceChannel.Channel.Name;
            }

            // After ConfirmUnpatching, every other channel of the source channel's root entity
            // loses its transmitter and channel names. This runs whether or not a real channel was
            // chosen, and the flag is then cleared so it happens once.
            if (ConfirmedDanteDeviceMismatch)
            {
                foreach (ISourceChannel c in SelectedSourceChannel.RootEntity.Channels)
                {
                    if (c != SelectedSourceChannel)
                    {
                        c.DanteTransmitterName = DanteDevice.Empty.Name;
                        c.DanteChannelName = TxChannel.Empty.Label;
                    }
                }

                ConfirmedDanteDeviceMismatch = false;
            }
        }

        private void attachEvents()
        {
            // Removing each handler before adding it keeps repeated activation from subscribing
            // twice. Only the event pair for the current mode is used.
            if (UseAES67)
            {
                DanteApiManager.Instance.AES67FlowAdded -= DanteApiManager_AES67FlowAdded;
                DanteApiManager.Instance.AES67FlowAdded += DanteApiManager_AES67FlowAdded;
                DanteApiManager.Instance.AES67FlowRemoved -= DanteApiManager_AES67FlowRemoved;
                DanteApiManager.Instance.AES67FlowRemoved += DanteApiManager_AES67FlowRemoved;
            }
            else
            {
                DanteApiManager.Instance.DanteDeviceAdded -= DanteApiManager_DanteDeviceAdded;
                DanteApiManager.Instance.DanteDeviceAdded += DanteApiManager_DanteDeviceAdded;
                DanteApiManager.Instance.DanteDeviceRemoved -= DanteApiManager_DanteDeviceRemoved;
                DanteApiManager.Instance.DanteDeviceRemoved += DanteApiManager_DanteDeviceRemoved;
            }

            // Device entries get their own handlers hooked and unhooked as they enter and leave
            // the list.
            m_danteDevices.CollectionChanged -= DanteDevices_CollectionChanged;
            m_danteDevices.CollectionChanged += DanteDevices_CollectionChanged;
        }

        private void DanteApiManager_AES67FlowRemoved(object sender, ValueEventArgs<AES67Flow> e)
        {
            // Flows are matched by name, since their entries hold devices converted from the flow
            // rather than the flow itself.
            DanteDeviceWrapper toRemove = m_danteDevices.FirstOrDefault(x => x.Device.Name == e.Value.Name);
            if (toRemove == null)
                return;

            // The channel list shows the selected device's channels, so it is emptied when that
            // device goes away.
            if (SelectedDanteDevice == toRemove)
                m_danteDeviceChannels.Clear();

            m_danteDevices.Remove(toRemove);
        }

        private void DanteApiManager_AES67FlowAdded(object sender, ValueEventArgs<AES67Flow> e)
        {
            // Only flows that have channels and are not raw-discovered are listed;
            // updateDanteDevicesList applies the same kind of filter when rebuilding.
            if (e.Value.Channels > 0 && !e.Value.IsRawDiscovered())
                m_danteDevices.Add(new DanteDeviceWrapper() { Device = e.Value.ToDanteDevice() });
        }

        /// <summary>
        /// Mirrors attachEvents for the current mode.
        /// </summary>
        private void detachEvents()
        {
            if (UseAES67)
            {
                DanteApiManager.Instance.AES67FlowAdded -= DanteApiManager_AES67FlowAdded;
                DanteApiManager.Instance.AES67FlowRemoved -= DanteApiManager_AES67FlowRemoved;
            }
            else
            {
                DanteApiManager.Instance.DanteDeviceAdded -= DanteApiManager_DanteDeviceAdded;
                DanteApiManager.Instance.DanteDeviceRemoved -= DanteApiManager_DanteDeviceRemoved;
            }

            m_danteDevices.CollectionChanged -= DanteDevices_CollectionChanged;
        }

        private void DanteApiManager_DanteDeviceAdded(object sender, ValueEventArgs<DanteDevice> e)
        {
            // Same filter as updateDanteDevicesList: user-created devices, or devices with at
            // least one Tx channel.
            if (e.Value.CreatedByUser || e.Value.TxChannels.Count > 0)
                m_danteDevices.Add(new DanteDeviceWrapper() { Device = e.Value });
        }

        private void DanteDevices_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Removed entries are unhooked from their device's change and channel-count events.
            if (e.OldItems != null)
            {
                foreach (DanteDeviceWrapper deviceWrapper in e.OldItems.OfType<DanteDeviceWrapper>())
                {
                    deviceWrapper.Device.PropertyChanged -= Value_PropertyChanged;
                    deviceWrapper.Device.NumberOfTxChannelsChangedOnUpdate -= deviceOnNumberOfTxChannelsChangedOnUpdate;
                }
            }

            if (e.NewItems != null)
            {
                foreach (DanteDeviceWrapper deviceWrapper in e.NewItems.OfType<DanteDeviceWrapper>())
                {
                    // Each handler is removed before it is added, so an entry that is already
                    // hooked does not receive a second handler.
                    deviceWrapper.Device.PropertyChanged -= Value_PropertyChanged;
                    deviceWrapper.Device.PropertyChanged += Value_PropertyChanged;
                    deviceWrapper.Device.NumberOfTxChannelsChangedOnUpdate -= deviceOnNumberOfTxChannelsChangedOnUpdate;
                    deviceWrapper.Device.NumberOfTxChannelsChangedOnUpdate += deviceOnNumberOfTxChannelsChangedOnUpdate;
                }
            }

            // On Reset, every entry still in the list is rehooked in the same way.
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                foreach (DanteDeviceWrapper deviceWrapper in m_danteDevices)
                {
                    deviceWrapper.Device.PropertyChanged -= Value_PropertyChanged;
                    deviceWrapper.Device.PropertyChanged += Value_PropertyChanged;
                    deviceWrapper.Device.NumberOfTxChannelsChangedOnUpdate -= deviceOnNumberOfTxChannelsChangedOnUpdate;
                    deviceWrapper.Device.NumberOfTxChannelsChangedOnUpdate += deviceOnNumberOfTxChannelsChangedOnUpdate;
                }
            }
        }

        /// <summary>
        /// A device's own change (its name or whether it is online) re-raises the device list, so
        /// its bindings, and the online/offline ordering converter on them, read it again.
        /// </summary>
        private void Value_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyOfPropertyChange(() => DanteDevices);
        }

        /// <summary>
        /// Raised when any listed device's Tx channel count changes, not only the selected
        /// device's. The channel list is rebuilt for the selected device and the channel is
        /// reselected.
        /// </summary>
        private void deviceOnNumberOfTxChannelsChangedOnUpdate(object sender, UpdatedEventArgs<Int32> eventArgs)
        {
            updateDanteDeviceTxChannelsList();
            // A label match is tried first, so it wins over an earlier channel matched only by
            // name. With channel A (labeled "X", named "Y") listed before channel B (labeled "Y"),
            // a source channel stored as "Y" selects B. The second pass only runs when no label
            // matched. The pattern checks skip null channels and select nothing when no source
            // channel is set.
            SelectedDanteDeviceChannel = m_danteDeviceChannels.FirstOrDefault(c => c.Channel is { } tx && SelectedSourceChannel is { } sel && tx.Label == sel.DanteChannelName);

            if (SelectedDanteDeviceChannel == null)
                SelectedDanteDeviceChannel = m_danteDeviceChannels.FirstOrDefault(c => c.Channel is { } tx && SelectedSourceChannel is { } sel && (tx.Label == sel.DanteChannelName || tx.Name == sel.DanteChannelName));
        }

        private void DanteApiManager_DanteDeviceRemoved(object sender, ValueEventArgs<DanteDevice> e)
        {
            // Devices are matched with Equals on the device object, unlike flows, which are
            // matched by name.
            DanteDeviceWrapper toRemove = m_danteDevices.FirstOrDefault(d => d.Device.Equals(e.Value));
            if (toRemove == null)
                return;

            if (SelectedDanteDevice == toRemove)
                m_danteDeviceChannels.Clear();

            m_danteDevices.Remove(toRemove);
        }

        private void updateDanteDevicesList()
        {
            // The clear and the refill both run under one write lock, so threads that take this
            // collection's lock do not see a half-built list. The LINQ query below is lazy and is
            // evaluated only by AddRange, inside the lock.
            using (WriteLockToken lt = m_danteDevices.Lock.CreateWriteToken())
            {
                lt.Acquire();
                m_danteDevices.Clear();

                // Each rebuild creates new wrappers for the devices; only the empty entry is
                // reused.
                var devices = UseAES67 ? DanteApiManager.Instance.AES67Flows.Where(x => x.Channels != 0 && !x.IsRawDiscovered()).Select(x => new DanteDeviceWrapper() { Device = x.ToDanteDevice() }) :
                    DanteApiManager.Instance.Devices.Where(d => d.CreatedByUser || d.TxChannels.Count > 0).Select(d => new DanteDeviceWrapper() { Device = d });
                // The empty entry always comes first, ahead of the filtered devices.
                m_danteDevices.Add(m_emptyDanteDeviceWrapper);
                m_danteDevices.AddRange(devices);
            }
        }

        private void updateDanteDeviceTxChannelsList()
        {
            using (WriteLockToken lt = m_danteDeviceChannels.Lock.CreateWriteToken())
            {
                lt.Acquire();
                m_danteDeviceChannels.Clear();

                DanteDeviceWrapper selDevice = m_selectedDanteDevice;
                // With no selected device the list stays empty, without even the empty entry.
                if (selDevice == null)
                    return;

                // Channels are ordered by Id, then by Label.
                var channels = selDevice.Device.TxChannels.OrderBy(c => c.Id).ThenBy(c => c.Label).Select(c => new TxChannelWrapper() { Channel = c });
                m_danteDeviceChannels.Add(m_emptyTxChannelWrapper);
                m_danteDeviceChannels.AddRange(channels);
                // In device mode the final entry is always flagged. In AES67 mode it is flagged
                // only when the list holds the empty entry plus at least two channels: a flow with
                // one channel gives a count of 2 and the flag false, while one with three gives 4
                // and true. With no channels, the shared empty entry itself is the last one and
                // receives the flag.
                m_danteDeviceChannels.Last().IsLastElement = !UseAES67 || m_danteDeviceChannels.Count > 2;
            }
        }

        /// <summary>
        /// Called after the user accepts the mismatch warning. The warning is hidden, and the next
        /// channel selection unpatches the other channels of the same root entity, unless another
        /// device is picked first.
        /// </summary>
        public void ConfirmUnpatching()
        {
            DanteDeviceMismatch = false;
            ConfirmedDanteDeviceMismatch = true;
        }

        public void AddNewOfflineDanteDevice(object sender, MouseButtonEventArgs e)
        {
            // Moving focus to the clicked element first makes a text box still in edit mode lose
            // focus, so its rename handler runs before the new item is added.
            UIElement uiElem = e.Source as UIElement;
            if (uiElem != null)
                uiElem.Focus();

            // Only a click that comes from a Button adds an item; the event is marked handled in
            // either case.
            if (e.Source is Button)
            {
                // Devices take a localized base name and flows a fixed one; addNewItem appends a
                // number when the base name is taken.
                var newName = LocalizationManager.GetResource<string>(TextKeysWorkspace.DanteDevice);
                if (UseAES67)
                {
                    newName = "AES67-Flow";
                    // The added flow is found by name, because its list entry holds a device
                    // converted from the flow.
                    addNewItem(DanteApiManager.Instance.GetAES67FlowsName, DanteApiManager.Instance.AlreadyExistsAES67FlowName, DanteApiManager.Instance.AddOfflineAES67Flow, (added, wrapper) =>
                    {
                        return wrapper.Device.Name.Equals(added.Name);
                    }, ref newName);
                }
                else
                {
                    // A device added by the manager is found by Equals against the device held in
                    // each entry.
                    addNewItem(DanteApiManager.Instance.GetDevicesName, DanteApiManager.Instance.AlreadyExistsDanteDeviceName, DanteApiManager.Instance.AddOfflineDevice, (added, wrapper) =>
                    {
                        return wrapper.Device.Equals(added);
                    }, ref newName);
                }
            }

            e.Handled = true;
        }

        /// <summary>
        /// Hides the conflict popup and gives focus back to the text box whose edit was rejected,
        /// so the user can type another name.
        /// </summary>
        public void CloseDeviceNameAlreadyExistsShowPopup()
        {
            DeviceNameAlreadyExistsShowPopup = false;

            if (m_textBoxToFocus == null)
                return;

            m_textBoxToFocus.Focus();
            m_textBoxToFocus = null;
        }

        /// <summary>
        /// Removes nothing itself. It stores the entry and its name and opens the confirmation
        /// popup; ConfirmDeleteDevice does the removal.
        /// </summary>
        public void RemoveOfflineDanteDevice(object sender, MouseButtonEventArgs e)
        {
            if (sender is ContentControl c && c.DataContext is DanteDeviceWrapper deviceToRemove)
            {
                DeleteItemShowPopup = true;
                m_itemToDelete = deviceToRemove;
                NameToDelete = deviceToRemove.Device.Name;
            }
        }

        private void removeDanteDevice(DanteDeviceWrapper device)
        {
            string deviceName = device.Device.Name;

            // If the manager refuses the removal, nothing in the workspace or the selection
            // changes.
            if (UseAES67)
            {
                if (!DanteApiManager.Instance.RemoveAES67FlowUserCreated(deviceName))
                    return;
            }
            else
            {
                if (!DanteApiManager.Instance.RemoveDeviceUserCreated(deviceName))
                    return;
            }

            //General removal of devices and channels from the list
            foreach (ISourceEntity sourceEntity in CurrentWorkspace.GetAllEntities().OfType<ISourceEntity>())
            {
                foreach (ISourceChannel sourceChannel in sourceEntity.Channels)
                {
                    if (sourceChannel.DanteTransmitterName.Equals(deviceName))
                    {
                        sourceChannel.DanteTransmitterName = DanteDevice.Empty.Name;
                        sourceChannel.DanteChannelName = TxChannel.Empty.Label;
                    }
                }
            }

            //Specific removal logic if the removed one was the selected device
            if (m_lastValidSelecteDanteDevice.Device.Name.Equals(deviceName))
            {
                // Selecting the empty entry also unpatches the selected source channel, if one is
                // set. The channel list is then cleared and the mismatch warning dropped.
                m_lastValidSelecteDanteDevice = m_emptyDanteDeviceWrapper;
                SelectedDanteDevice = m_emptyDanteDeviceWrapper;
                m_danteDeviceChannels.Clear();

                DanteDeviceMismatch = false;
                return;
            }

            // Otherwise the selection returns to the last valid device. If a different device was
            // selected, this rebuilds the channel list and clears the mismatch.
            SelectedDanteDevice = m_lastValidSelecteDanteDevice;
        }

        /// <summary>
        /// A single click selects the device unless its name is being edited, so clicks inside the
        /// edit box do not change the selection. A double click, whose first click has already
        /// selected the device, starts editing only for a user-created device that is not
        /// reachable.
        /// </summary>
        public void DanteDevice_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!(sender is TextBox tb && tb.DataContext is DanteDeviceWrapper device))
                return;

            if (e.ClickCount == 1)
            {
                if (device.Editing == false)
                    SelectedDanteDevice = device;
            }
            else if (e.ClickCount == 2)
            {
                if (device.Device.IsReachable || !device.Device.CreatedByUser)
                    return;

                device.Editing = true;
            }
        }

        /// <summary>
        /// Same rules as for devices. AES67 channels are never renamed, and editing needs a
        /// user-created channel on an unreachable device.
        /// </summary>
        public void DanteDeviceChannel_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!(sender is TextBox tb && tb.DataContext is TxChannelWrapper channel))
                return;

            if (e.ClickCount == 1)
            {
                if (channel.Editing == false)
                    SelectedDanteDeviceChannel = channel;
            }
            else if (e.ClickCount == 2)
            {
                if (UseAES67)
                    return;

                if (SelectedDanteDevice.Device.IsReachable || !channel.Channel.CreatedByUser)
                    return;

                channel.Editing = true;
            }
        }

        public void DanteDevice_OnLostFocus(object sender, RoutedEventArgs e)
        {
            var textBox = sender as TextBox;

            if (!(textBox?.DataContext is DanteDeviceWrapper device))
                return;

            // Leading and trailing dashes are trimmed, so "--Stage-" becomes "Stage". A name made
            // only of dashes, or an empty one, restores the old name and keeps focus, so editing
            // goes on.
            var text = textBox.Text?.TrimStart('-').TrimEnd('-');
            if (string.IsNullOrEmpty(text))
            {
                textBox.Text = device.Device.Name;
                e.Handled = true;
                textBox.Focus();
                return;
            }

            textBox.Text = text;
            // An unchanged name needs no rename.
            if (text == device.Device.Name)
                return;

            // Checks the name, then renames through the given manager call. On a conflict, the
            // rejected text goes to NewDeviceName for the popup, the box shows the old name again
            // and stays in edit mode, and false is returned. Otherwise editing ends and the
            // manager's result is returned.
            bool rename(Func<string, bool> checkExist, Func<string, string, bool> rename)
            {
                if (checkExist(text))
                {
                    NewDeviceName = text;

                    textBox.Text = device.Device.Name;
                    DeviceNameAlreadyExistsShowPopup = true;
                    m_textBoxToFocus = textBox;
                    return false;
                }

                var result = rename(device.Device.Name, text);
                device.Editing = false;
                return result;
            }

            if (UseAES67)
            {
                // The old name and the selected channel label are captured first, because the
                // renamed flow's entry is looked up afresh by its new name below.
                var prev = device.Device.Name;
                var selectedChannelLabel = SelectedDanteDeviceChannel?.Channel?.Label;

                if (rename(DanteApiManager.Instance.AlreadyExistsAES67FlowName, DanteApiManager.Instance.RenameUserCreatedAES67Flow))
                {
                    // In AES67 mode, source channels patched to the old flow name are moved to the
                    // new name here.
                    foreach (ISourceEntity sourceEntity in CurrentWorkspace.GetAllEntities().OfType<ISourceEntity>())
                    {
                        foreach (ISourceChannel sourceChannel in sourceEntity.Channels)
                        {
                            if (!string.IsNullOrEmpty(sourceChannel.DanteTransmitterName) && sourceChannel.DanteTransmitterName.Equals(prev))
                                sourceChannel.DanteTransmitterName = text;
                        }
                    }

                    var found = m_danteDevices.FirstOrDefault(d => d.Device.Name == text);
                    // The last valid device follows the rename, so no mismatch is raised when the
                    // renamed flow is selected. If no entry with the new name is listed, it
                    // becomes null.
                    if (m_lastValidSelecteDanteDevice?.Device.Name == prev)
                        m_lastValidSelecteDanteDevice = found;

                    if (found != null)
                    {
                        SelectedDanteDevice = found;

                        // The previously selected channel is restored by label in the rebuilt
                        // channel list.
                        if (selectedChannelLabel != null)
                            SelectedDanteDeviceChannel = m_danteDeviceChannels.FirstOrDefault(x => x.Channel.Label == selectedChannelLabel);
                    }
                }
            }
            else
            {
                // In device mode, only the manager rename happens here.
                rename(DanteApiManager.Instance.AlreadyExistsDanteDeviceName, DanteApiManager.Instance.RenameUserCreatedDevice);
            }
        }

        public void DanteDeviceChannel_OnLostFocus(object sender, RoutedEventArgs e)
        {
            if (UseAES67)
                return;

            var textBox = sender as TextBox;
            if (!(textBox?.DataContext is TxChannelWrapper channel))
                return;

            // An emptied label is restored and focus is kept, so editing goes on.
            if (string.IsNullOrEmpty(textBox.Text))
            {
                textBox.Text = channel.Channel.Label;
                e.Handled = true;
                textBox.Focus();
                return;
            }

            // The label must be unique on the selected device; a conflict reuses the name-exists
            // popup and the refocus path of device renaming.
            if (textBox.Text != channel.Channel.Label && SelectedDanteDevice.Device.AlreadyExistsTxChannelLabel(textBox.Text))
            {
                NewDeviceName = textBox.Text;

                textBox.Text = channel.Channel.Label;
                DeviceNameAlreadyExistsShowPopup = true;
                m_textBoxToFocus = textBox;
                return;
            }

            SelectedDanteDevice.Device.RelabelUserCreatedTxChannel(channel.Channel.Label, textBox.Text);

            if (channel.Channel.CreatedByUser)
                SelectedSourceChannel.DanteChannelName = textBox.Text;

            channel.Editing = false;
        }

        public void DanteDeviceName_OnGotFocus(object sender, RoutedEventArgs e)
        {
            TextBox tBox = sender as TextBox;

            if (tBox == null)
                return;

            // The caret goes to the end and then all text is selected, so typing replaces the
            // name.
            tBox.CaretIndex = tBox.Text.Length;
            tBox.SelectAll();
        }

        /// <summary>
        /// Selects the whole name whenever the bound entry enters edit mode. The callback follows
        /// the text box to a new entry when its DataContext changes, and it is removed from the
        /// current entry when the box unloads.
        /// </summary>
        public void DanteDeviceName_OnLoaded(object sender, RoutedEventArgs ev)
        {
            TextBox textBox = sender as TextBox;

            if (textBox == null)
                return;

            DanteDeviceWrapper device = textBox.DataContext as DanteDeviceWrapper;
            if (device == null)
                return;

            // Reacts only to Editing changes, and only when editing starts.
            PropertyChangedEventHandler propertyChangeCallback = (o, args) =>
            {
                if (args.PropertyName.Equals(nameof(DanteDeviceWrapper.Editing)))
                {
                    DanteDeviceWrapper d = o as DanteDeviceWrapper;
                    if (d == null)
                        return;

                    if (d.Editing)
                    {
                        textBox.CaretIndex = textBox.Text.Length;
                        textBox.SelectAll();
                    }
                }
            };

            device.PropertyChanged -= propertyChangeCallback;
            device.PropertyChanged += propertyChangeCallback;

            // When the box is bound to another entry, the callback moves with it, and an entry
            // already in edit mode gets its text selected right away.
            textBox.DataContextChanged += (o, args) =>
            {
                DanteDeviceWrapper dOld = args.OldValue as DanteDeviceWrapper;
                DanteDeviceWrapper dNew = args.NewValue as DanteDeviceWrapper;
                if (dOld != null)
                    dOld.PropertyChanged -= propertyChangeCallback;


                if (dNew != null)
                {
                    dNew.PropertyChanged -= propertyChangeCallback;
                    dNew.PropertyChanged += propertyChangeCallback;
                    if (dNew.Editing)
                    {
                        textBox.CaretIndex = textBox.Text.Length;
                        textBox.SelectAll();
                    }
                }
            };

            // An entry that is already editing when its box loads, as can happen after addNewItem,
            // gets its text selected now.
            if (device.Editing)
            {
                textBox.CaretIndex = textBox.Text.Length;
                textBox.SelectAll();
            }

            textBox.Unloaded += (o, args) =>
            {
                DanteDeviceWrapper d = textBox.DataContext as DanteDeviceWrapper;
                if (d == null)
                    return;

                d.PropertyChanged -= propertyChangeCallback;
            };
        }

        /// <summary>
        /// Same pattern as DanteDeviceName_OnLoaded, applied to channel entries, so a newly added
        /// channel put into edit mode shows its label selected.
        /// </summary>
        public void DanteDeviceChannelName_OnLoaded(object sender, RoutedEventArgs ev)
        {
            TextBox textBox = sender as TextBox;

            if (textBox == null)
                return;

            TxChannelWrapper channel = textBox.DataContext as TxChannelWrapper;
            if (channel == null)
                return;

            PropertyChangedEventHandler propertyChangeCallback = (o, args) =>
            {
                if (args.PropertyName.Equals(nameof(channel.Editing)))
                {
                    TxChannelWrapper c = o as TxChannelWrapper;
                    if (c == null)
                        return;

                    if (c.Editing)
                    {
                        textBox.CaretIndex = textBox.Text.Length;
                        textBox.SelectAll();
                    }
                }
            };

            channel.PropertyChanged -= propertyChangeCallback;
            channel.PropertyChanged += propertyChangeCallback;

            textBox.DataContextChanged += (o, args) =>
            {
                TxChannelWrapper cOld = args.OldValue as TxChannelWrapper;
                TxChannelWrapper cNew = args.NewValue as TxChannelWrapper;
                if (cOld != null)
                    cOld.PropertyChanged -= propertyChangeCallback;


                if (cNew != null)
                {
                    cNew.PropertyChanged -= propertyChangeCallback;
                    cNew.PropertyChanged += propertyChangeCallback;
                    if (cNew.Editing)
                    {
                        textBox.CaretIndex = textBox.Text.Length;
                        textBox.SelectAll();
                    }
                }
            };

            if (channel.Editing)
            {
                textBox.CaretIndex = textBox.Text.Length;
                textBox.SelectAll();
            }

            textBox.Unloaded += (o, args) =>
            {
                TxChannelWrapper c = textBox.DataContext as TxChannelWrapper;
                if (c == null)
                    return;

                c.PropertyChanged -= propertyChangeCallback;
            };
        }

        public void AddNewOfflineDanteDeviceChannel(object sender, MouseButtonEventArgs e)
        {
            UIElement uiElem = e.Source as UIElement;
            if (uiElem != null)
                uiElem.Focus();

            if (e.Source is Button)
            {
                // A flow's channels are given by its count, so a channel is added by removing the
                // user-created flow and adding it again with one more channel. For example, a flow
                // with 4 channels comes back with 5.
                if (UseAES67)
                {
                    // The flow name and the selected channel label are captured before the flow is
                    // removed.
                    var flowName = SelectedDanteDevice.Device.Name;
                    var selectedChannelLabel = SelectedDanteDeviceChannel?.Channel?.Label;

                    var flow = DanteApiManager.Instance.AES67Flows.FirstOrDefault(x => x.Name == flowName);
                    if (flow != null)
                    {
                        var newChannelsCount = flow.Channels + 1;
                        if (DanteApiManager.Instance.RemoveAES67FlowUserCreated(flowName))
                        {
                            var newAdded = DanteApiManager.Instance.AddOfflineAES67Flow(flowName, newChannelsCount, null);
                            if (newAdded != null)
                            {
                                // The new entry comes into the list through the flow-added event.
                                // It is found by name and selected, and the earlier channel
                                // selection is restored by label; if no entry is found, nothing is
                                // selected.
                                var added = m_danteDevices.FirstOrDefault(d => d.Device.Name == flowName);
                                if (added == null)
                                    return;

                                SelectedDanteDevice = added;
                                if (selectedChannelLabel != null)
                                    SelectedDanteDeviceChannel = m_danteDeviceChannels.FirstOrDefault(x => x.Channel.Label == selectedChannelLabel);
                            }
                        }
                    }
                }
                else
                {
                    string channelName = "new Tx Channel";

                    // Numbering starts from the count of labels GetTxChannelsLabel returns for the
                    // base name. With two returned, the first candidate is "new Tx Channel (2)",
                    // and the number goes up until the label is free.
                    int freeSuffix = SelectedDanteDevice.Device.GetTxChannelsLabel(channelName).Count();
                    var candidateName = freeSuffix == 0 ? channelName : channelName + " (" + freeSuffix + ")";

                    while (SelectedDanteDevice.Device.AlreadyExistsTxChannelLabel(candidateName))
                    {
                        freeSuffix++;
                        candidateName = freeSuffix == 0 ? channelName : channelName + " (" + freeSuffix + ")";
                    }

                    var addedChannel = SelectedDanteDevice.Device.AddOfflineDeviceTxChannel(candidateName);
                    if (addedChannel != null)
                    {
                        TxChannelWrapper newTxChannelWrapper = new TxChannelWrapper() { Channel = addedChannel };

                        // The new entry is appended to the current list instead of rebuilding it.
                        // It is then selected, which patches the source channel to it, and put
                        // into edit mode for renaming.
                        m_danteDeviceChannels.Add(newTxChannelWrapper);

                        SelectedDanteDeviceChannel = newTxChannelWrapper;
                        newTxChannelWrapper.Editing = true;
                    }
                }
            }

            e.Handled = true;
        }

        /// <summary>
        /// Opens the delete confirmation for a channel; ConfirmDeleteDevice does the removal.
        /// </summary>
        public void RemoveUserCreatedDanteDeviceChannel(object sender, MouseButtonEventArgs e)
        {
            if (sender is ContentControl c && c.DataContext is TxChannelWrapper channelToRemove)
            {
                DeleteItemShowPopup = true;
                m_itemToDelete = channelToRemove;

                if (UseAES67)
                {
                    int number;
                    // AES67 labels that parse as numbers are shown one higher, so label "3" is
                    // shown as "CH 4". Other labels are shown as they are.
                    NameToDelete = int.TryParse(channelToRemove.Channel.Label, out number) ? $"CH {number + 1}" : channelToRemove.Channel.Label;
                }
                else
                {
                    NameToDelete = channelToRemove.Channel.Label;
                }
            }
        }

        private void removeDanteDeviceChannel(TxChannelWrapper channel)
        {
            // The label, name and parent name are read before removal, because the unpatching loop
            // below needs them.
            string channelLbl = channel.Channel.Label;
            string channelName = channel.Channel.Name;
            string transmitterName = channel.Channel.Parent.Name;

            bool wasPatched = false;
            if (UseAES67)
            {
                var flowName = transmitterName;
                var selectedChannelLabel = SelectedDanteDeviceChannel?.Channel?.Label;

                // Flows shrink by channel count. The flow's entry is then found by name and
                // reselected, and the selected channel is looked up again by label; if that label
                // is gone, wasPatched is set so the selection is reset below.
                if (!DanteApiManager.Instance.ReduceAES67FlowChannels(flowName, 1))
                    return;

                var added = m_danteDevices.FirstOrDefault(d => d.Device.Name == flowName);
                if (added != null)
                {
                    SelectedDanteDevice = added;
                    if (selectedChannelLabel != null)
                    {
                        SelectedDanteDeviceChannel = m_danteDeviceChannels.FirstOrDefault(x => x.Channel.Label == selectedChannelLabel);
                        wasPatched = SelectedDanteDeviceChannel == null;
                    }
                }
            }
            else
            {
                // If the device refuses the removal, nothing changes.
                if (!SelectedDanteDevice.Device.RemoveUserCreatedTxChannel(channelLbl))
                    return;

                m_danteDeviceChannels.Remove(channel);

                // In device mode, wasPatched tells whether the selected source channel points at
                // the removed channel, by label or by name.
                wasPatched = SelectedSourceChannel.DanteChannelName.Equals(channelLbl) || SelectedSourceChannel.DanteChannelName.Equals(channelName);
            }

            // Every source channel in the workspace that is patched to this transmitter and
            // channel, by label or name, is unpatched.
            foreach (ISourceEntity sourceEntity in CurrentWorkspace.GetAllEntities().OfType<ISourceEntity>())
            {
                foreach (ISourceChannel sourceChannel in sourceEntity.Channels)
                {
                    if (sourceChannel.DanteTransmitterName.Equals(transmitterName))
                    {
                        if (sourceChannel.DanteChannelName.Equals(channelLbl) || sourceChannel.DanteChannelName.Equals(channelName))
                        {
                            sourceChannel.DanteTransmitterName = DanteDevice.Empty.Name;
                            sourceChannel.DanteChannelName = TxChannel.Empty.Label;
                        }
                    }
                }
            }

            // Selecting the empty entry also unpatches the selected source channel. The last valid
            // device is then forgotten and the warning cleared.
            if (wasPatched)
            {
                SelectedDanteDevice = m_emptyDanteDeviceWrapper;

                m_lastValidSelecteDanteDevice = m_emptyDanteDeviceWrapper;
                DanteDeviceMismatch = false;
            }
        }

        /// <summary>
        /// Runs the removal for the pending item, whichever type it is. It then clears the item and
        /// closes the popup and any mismatch warning.
        /// </summary>
        public void ConfirmDeleteDevice()
        {
            if (m_itemToDelete is DanteDeviceWrapper device)
                removeDanteDevice(device);

            if (m_itemToDelete is TxChannelWrapper channel)
                removeDanteDeviceChannel(channel);

            m_itemToDelete = null;
            DeleteItemShowPopup = false;
            DanteDeviceMismatch = false;
        }

        /// <summary>
        /// Cancels the delete popup and drops the pending item without changing anything.
        /// </summary>
        public void StopDeleteDevice()
        {
            DeleteItemShowPopup = false;
            m_itemToDelete = null;
        }
        /// <summary>
        /// Finds a free name and asks the manager to add the item. It then selects the item's entry
        /// and starts editing, so the user can rename it.
        /// </summary>
        private void addNewItem<T>(Func<string, IEnumerable<string>> getNames, Func<string, bool> alreadyExists, Func<string, T> add, Func<T, DanteDeviceWrapper, bool> findWrapper, ref string newName)
        {
            // Numbering starts at the count getNames returns for the base name. With base
            // "AES67-Flow" and two names returned, the first candidate is "AES67-Flow-2", raised
            // to -3, -4 and so on while alreadyExists reports it taken. With none returned, the
            // base name is used as is.
            var count = getNames.Invoke(newName).Count();
            var candidateName = count == 0 ? newName : newName + "-" + count;

            while (alreadyExists.Invoke(candidateName))
            {
                count++;
                candidateName = count == 0 ? newName : newName + "-" + count;
            }

            // A null result means the manager added nothing, and the selection stays as it was.
            var added = add.Invoke(candidateName);
            if (added == null)
                return;

            // The entry is not added here; it reaches m_danteDevices only through the
            // DanteDeviceAdded or AES67FlowAdded handlers and is matched through findWrapper. If
            // it is not there, nothing is selected.
            var found = m_danteDevices.FirstOrDefault(d => findWrapper(added, d));
            if (found == null)
                return;

            SelectedDanteDevice = found;
            found.Editing = true;
        }
    }
}
