/*
 * Wraps either a `DanteDevice` or an `AES67Flow` as one patcher entry and exposes its transmit
 * channels as `AoipDeviceChannelWrapper` children. Each public constructor first runs the private
 * one, which creates the channel dictionary and subscribes to the parent. It then copies the
 * model's name and reachability, builds the channels, and computes `IsVisible` and `CanBeDeleted`.
 * Afterwards, model and parent events keep the channels, reachability and visibility in step, and
 * `DisposeManagedResources` removes those subscriptions. User actions (adding offline channels,
 * deleting, renaming) go through `DanteApiManager.Instance` and then adjust the parent's
 * selection.
 */
using DalroVio.Audio.Common.Localization;
using DalroVio.BaseImplementations;
using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.Threading;
using DalroVio.Extensions;
using DalroVio.Globalization.Extensions;
using DalroVio.MVVM.Windows.Collections;
using DalroVio.Wrapper.Audinate;
using DalroVio.Wrapper.Audinate.Enums;
using DalroVio.Wrapper.Audinate.Events;
using DalroVio.Wrapper.Audinate.Models;
using System;
using System.Linq;
using System.Text;

namespace DalroVio.Audio.Common.Windows.ViewModels.Sources
{
    public class AoipDeviceWrapper : ChildBase<AoipDevicePatcherViewModel>
    {
        #region Fields

        /// <summary>
        /// Each public constructor sets only one of `m_aes67Flow` and `m_danteDevice` and leaves
        /// the other null; `Type` records which one is set.
        /// </summary>
        private readonly AES67Flow m_aes67Flow;
        /// <summary>
        /// Keys are the `TxChannel` object for a `DanteDevice`, and a channel number built from the
        /// channel index for a flow. Later `Remove` and `AddIfNotExist` calls must use the same
        /// kind of key to match.
        /// </summary>
        private readonly ThreadSafeObservableDictionary<object, AoipDeviceChannelWrapper> m_channels;
        private readonly DanteDevice m_danteDevice;
        private bool m_canBeDeleted;
        private string m_infos;
        private bool m_isEditing;
        private bool m_isPatched;
        private bool m_isReachable;
        private bool m_isVisible;
        private string m_name;

        #endregion

        #region Properties

        /// <summary>
        /// Raw-discovered flows cannot take channels. For a `DanteDevice`, `m_aes67Flow` is null,
        /// so the first test passes and `IsEditable` alone decides.
        /// </summary>
        public bool CanAddChannels { get { return m_aes67Flow?.IsRawDiscovered() != true && IsEditable; } }

        /// <summary>
        /// Recomputed through `UpdateCanBeDeleted` whenever `Name` or `IsReachable` changes.
        /// </summary>
        public bool CanBeDeleted { get { return m_canBeDeleted; } private set { if (m_canBeDeleted == value) return; m_canBeDeleted = value; OnPropertyChanged(nameof(CanBeDeleted)); } }

        public IReadOnlyBindableList<AoipDeviceChannelWrapper> Channels { get; }

        public string Infos { get { return m_infos; } private set { if (m_infos == value) return; m_infos = value; OnPropertyChanged(nameof(Infos)); } }

        /// <summary>
        /// True only for a model with `CreatedByUser` set. It is false when neither model is
        /// present.
        /// </summary>
        public bool IsEditable { get { return m_aes67Flow != null ? m_aes67Flow.CreatedByUser : m_danteDevice?.CreatedByUser ?? false; } }

        public bool IsEditing { get { return m_isEditing; } set { if (m_isEditing == value) return; m_isEditing = value; OnPropertyChanged(nameof(IsEditing)); } }

        public bool IsPatched { get { return m_isPatched; } private set { if (m_isPatched == value) return; m_isPatched = value; OnPropertyChanged(nameof(IsPatched)); } }

        public bool IsReachable { get { return m_isReachable; } private set { if (m_isReachable == value) return; m_isReachable = value; OnPropertyChanged(nameof(IsReachable)); UpdateCanBeDeleted(); } }

        public bool IsVisible { get { return m_isVisible; } private set { if (m_isVisible == value) return; m_isVisible = value; OnPropertyChanged(nameof(IsVisible)); } }

        public string Name { get { return m_name; } private set { if (m_name == value) return; m_name = value; OnPropertyChanged(nameof(Name)); UpdateCanBeDeleted(); } }

        public AoipType Type { get; }

        #endregion

        #region Constructors

        /// <summary>
        /// `Parent` must be assigned here, because `UpdateIsVisible`, called at the end of both
        /// public constructors, reads `Parent.PatchToNone` and `Parent.Type`.
        /// </summary>
        private AoipDeviceWrapper(AoipDevicePatcherViewModel parent)
        {
            m_channels = new ThreadSafeObservableDictionary<object, AoipDeviceChannelWrapper>();
            Channels = m_channels.Values.AsBindable();

            Parent = parent;
            parent.PropertyChanged += parent_PropertyChanged;
        }

        // Is a Dante device
        public AoipDeviceWrapper(AoipDevicePatcherViewModel parent, DanteDevice device) : this(parent)
        {
            m_danteDevice = device;

            Type = AoipType.Dante;

            ((System.ComponentModel.INotifyPropertyChanged)device).PropertyChanged += device_PropertyChanged;
            device.ChannelAdded += device_ChannelAdded;
            device.ChannelRemoved += device_ChannelRemoved;
            
            // These are written to the fields, bypassing the setters' notifications and their
            // `UpdateCanBeDeleted` calls. `UpdateCanBeDeleted` runs once at the end instead, after
            // the channels exist.
            m_name = device.Name;
            m_isReachable = device.IsReachable;
            
            // Existing channels are wrapped up front; later additions and removals arrive through
            // `device_ChannelAdded` and `device_ChannelRemoved`.
            foreach (TxChannel channel in device.TxChannels)
                m_channels.Add(channel, new AoipDeviceChannelWrapper(this, channel));

            UpdateIsVisible();
            UpdateCanBeDeleted();
        }

        // Is a AES67 flow
        public AoipDeviceWrapper(AoipDevicePatcherViewModel parent, AES67Flow flow) : this(parent)
        {
            m_aes67Flow = flow;

            Type = AoipType.Aes67;

            ((System.ComponentModel.INotifyPropertyChanged)flow).PropertyChanged += flow_PropertyChanged;

            m_isReachable = flow.IsReachable;
            m_name = flow.Name;

            // Dolby flows build a readable summary from their creation data and derive channels
            // from channel groups instead of `flow.Channels`.
            if (flow is DolbyAes67Flow dolbyFlow)
            {
                StringBuilder infos = new StringBuilder();

                infos.Append(AudioCommonTextKeys.MulticastIp.GetString());
                infos.Append("\t\t");
                infos.AppendLine(dolbyFlow.CreationData.MulticastIp);

                infos.Append(AudioCommonTextKeys.FlowLabel.GetString());
                infos.Append("\t\t");
                infos.AppendLine(dolbyFlow.CreationData.Name);

                // Each group spans 8 channels starting at its `Offset`. For example, `Offset` 8
                // gives the label "9-16" and channel wrappers for numbers 8 through 15.
                foreach (var channelGroup in dolbyFlow.CreationData.Channels.OrderBy(x => x.Offset))
                {
                    infos.Append(AudioCommonTextKeys.ChannelGroup.GetString());
                    infos.Append(' ');
                    infos.Append(channelGroup.Offset + 1);
                    infos.Append('-');
                    infos.Append(channelGroup.Offset + 8);
                    infos.Append("\t");
                    infos.AppendLine(channelGroup.Port.ToString());
                    for (int i = 0; i < 8; i++)
                        m_channels.Add(i + channelGroup.Offset, new AoipDeviceChannelWrapper(this, i + (int)channelGroup.Offset));
                }

                Infos = infos.ToString();
            }
            else
            {
                // AES67 non-Dolby flow
                for (int i = 0; i < flow.Channels; i++)
                    m_channels.Add(i, new AoipDeviceChannelWrapper(this, i));

                // Non-Dolby flows show their raw SDP text as `Infos` and get one channel per index
                // from 0 to `Channels`-1.
                Infos = flow.RawSdp;
            }

            UpdateIsVisible();
            UpdateCanBeDeleted();
        }

        #endregion

        #region Handling methods

        /// <summary>
        /// Only `TxChannel` values are handled; other `BaseChannel` kinds are ignored.
        /// `AddIfNotExist` keeps a repeated event from adding a second wrapper for the same
        /// channel.
        /// </summary>
        private void device_ChannelAdded(object sender, ValueEventArgs<BaseChannel> eventArgs)
        {
            if (eventArgs.Value is TxChannel channel)
            {
                m_channels.AddIfNotExist(channel, new AoipDeviceChannelWrapper(this, channel));
                UpdateIsVisible();
            }
        }

        private void device_ChannelRemoved(object sender, ValueEventArgs<BaseChannel> eventArgs)
        {
            if (eventArgs.Value is TxChannel channel)
            {
                m_channels.Remove(channel);
                UpdateIsVisible();
            }
        }

        /// <summary>
        /// Matches the device's property name against this class's `IsReachable` name, so both must
        /// use the same name for the update to fire.
        /// </summary>
        private void device_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IsReachable))
                IsReachable = m_danteDevice?.IsReachable ?? false;
        }

        private void flow_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Dolby flows are skipped because their channels come from channel groups. For other
            // flows, keys are brought back to 0..`Channels`-1: missing indices are added first,
            // then higher ones are removed.
            if (e.PropertyName == nameof(AES67Flow.Channels) && !(m_aes67Flow is DolbyAes67Flow))
            {
                AES67Flow flow = (AES67Flow)sender;

                for (int i = 0; i < flow.Channels; i++)
                    m_channels.AddIfNotExist(i, new AoipDeviceChannelWrapper(this, i));

                // Walks down from the current count and removes every key at or above the new
                // channel count. For example, going from 6 channels to 4 adds nothing, then
                // removes keys 5 and 4; going from 2 to 4 adds keys 2 and 3 and removes nothing.
                for (int i = m_channels.Count - 1; i >= 0; i--)
                    if (i >= flow.Channels)
                        m_channels.Remove(i);

                UpdateIsVisible();
            }
            else if (e.PropertyName == nameof(IsReachable))
                IsReachable = m_aes67Flow?.IsReachable ?? false;
        }

        /// <summary>
        /// Visibility depends on the parent's `Type` and its raw-patching permission, so a change
        /// to either re-evaluates it.
        /// </summary>
        private void parent_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Type) || e.PropertyName == nameof(AoipDevicePatcherViewModel.AllowAes67RawPatchOnDante))
                UpdateIsVisible();
        }

        #endregion

        /// <summary>
        /// Detaches every handler the constructors attached, so the models and the parent stop
        /// calling into this wrapper after disposal.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            if (m_aes67Flow != null)
                ((System.ComponentModel.INotifyPropertyChanged)m_aes67Flow).PropertyChanged -= flow_PropertyChanged;

            if (m_danteDevice != null)
            {
                ((System.ComponentModel.INotifyPropertyChanged)m_danteDevice).PropertyChanged -= device_PropertyChanged;
                m_danteDevice.ChannelAdded -= device_ChannelAdded;
                m_danteDevice.ChannelRemoved -= device_ChannelRemoved;
            }

            if (Parent != null)
                Parent.PropertyChanged -= parent_PropertyChanged;
            base.DisposeManagedResources();
        }

        #region Robuster methods

        /// <summary>
        /// Adds one transmit channel to a user-created model, then selects the result on the
        /// parent.
        /// </summary>
        public void AddOfflineTxChannel()
        {
            if (!CanAddChannels)
                return;

            const string NEW_CHANNEL_DEFAULT_NAME = "new Tx Channel";

            if (Type == AoipType.Aes67)
            {
                // Name and selected channel label are captured first. The flow is removed and
                // re-added with one more channel, and the selection is then restored on the
                // wrapper found by that name.
                string flowName = Name;
                string channelLabel = Parent.SelectedChannel?.Description;

                AES67Flow flow = DanteApiManager.Instance.AES67Flows.FirstOrDefault(x => x.Name == flowName);
                if (flow != null)
                {
                    // For example, a flow with 4 channels is recreated with 5.
                    uint channels = flow.Channels + 1;

                    // If the removal fails or `AddOfflineAES67Flow` returns null, nothing else
                    // happens and the selection is left unchanged.
                    if (DanteApiManager.Instance.RemoveAES67FlowUserCreated(flowName))
                    {
                        if (DanteApiManager.Instance.AddOfflineAES67Flow(flowName, channels) != null)
                        {
                            // A new flow was added, we search with linq it to select it
                            AoipDeviceWrapper newFlow = Parent.FindAoipDevice(d => d.Name == flowName);
                            if (newFlow == null)
                                return;

                            Parent.SelectedAoipDevice = newFlow;

                            if (channelLabel != null)
                                Parent.SelectedChannel = newFlow.FindChannel(x => x.Description == channelLabel);
                        }
                    }
                }
            }
            else if (m_danteDevice != null)
            {
                string channelDefaultName = NEW_CHANNEL_DEFAULT_NAME;
                // Picks an unused label. If no label matches the default name, it tries "new Tx
                // Channel"; if two match, it tries "new Tx Channel (2)". The count keeps
                // increasing ("(3)", "(4)", …) until `AlreadyExistsTxChannelLabel` reports the
                // label is free.
                int channelCount = m_danteDevice.GetTxChannelsLabel(NEW_CHANNEL_DEFAULT_NAME).Count();

                string newChannelName = channelCount == 0 ? channelDefaultName : channelDefaultName + " (" + channelCount.ToString() + ")";
                while (m_danteDevice.AlreadyExistsTxChannelLabel(newChannelName))
                {
                    channelCount++;
                    newChannelName = channelCount == 0 ? channelDefaultName : channelDefaultName + " (" + channelCount.ToString() + ")";
                }

                // After the channel is added, the wrapper whose `Description` equals the new label
                // is selected and put into editing so the user can rename it at once.
                TxChannel addedChannel = m_danteDevice.AddOfflineDeviceTxChannel(newChannelName);

                // A new channel was added, we search with linq it to select it and allow rename
                AoipDeviceChannelWrapper newChannel = FindChannel(x => x.Description == addedChannel.Label);
                Parent.SelectedChannel = newChannel;
                newChannel.IsEditing = true;
            }
        }

        /// <summary>
        /// Does nothing unless `CanBeDeleted`. The removal runs only in the callback of the confirm
        /// popup. The parent's selection is cleared only if the manager reports success; on failure
        /// it stays as it was.
        /// </summary>
        public void Delete() 
        {
            if (!CanBeDeleted)
                return;

            Parent.ShowDeleteConfirmPopup(Name, () => 
            {
                if (Type == AoipType.Aes67)
                {
                    if (!DanteApiManager.Instance.RemoveAES67FlowUserCreated(Name))
                        return;
                }
                else
                {
                    if (!DanteApiManager.Instance.RemoveDeviceUserCreated(Name))
                         return;
                }

                Parent.SelectedAoipDevice = null;
                Parent.SelectedChannel = null;
            }); 
        }

        /// <summary>
        /// Returns the first matching wrapper in dictionary order, or null when none matches.
        /// </summary>
        public AoipDeviceChannelWrapper FindChannel(Func<AoipDeviceChannelWrapper, bool> predicate)
            => m_channels.Values.FirstOrDefault(predicate);

        /// <summary>
        /// Asks the `DanteDevice` when present, otherwise the flow. A null result, or having
        /// neither model, yields `PatchingData.None`.
        /// </summary>
        public PatchingData GetPatchingData(string channelLabel)
            => (m_danteDevice != null ? m_danteDevice.GetPatchingData(channelLabel) : m_aes67Flow?.GetPatchingData(channelLabel)) ?? PatchingData.None;

        /// <summary>
        /// The manager's existence check and rename method are picked by `Type`. A duplicate name
        /// shows a popup and returns false with `IsEditing` untouched. A rename the manager refuses
        /// ends editing but keeps the old `Name`.
        /// </summary>
        public bool TryRename(string newName)
        {
            Func<string, bool> nameExist;
            Func<string, string, bool> renameCallback;

            if (Type == AoipType.Aes67)
            {
                nameExist = DanteApiManager.Instance.AlreadyExistsAES67FlowName;
                renameCallback = DanteApiManager.Instance.RenameUserCreatedAES67Flow;
            }
            else
            {
                nameExist = DanteApiManager.Instance.AlreadyExistsDanteDeviceName;
                renameCallback = DanteApiManager.Instance.RenameUserCreatedDevice;
            }

            // Show popup to notify that a device already exist with this name
            if (nameExist(newName))
            {
                Parent.ShowDuplicatedNamePopup(newName);
                return false;
            }

            // Try to rename to new name
            if (renameCallback(Name, newName))
            {
                Name = newName;
                IsEditing = false;
                return true;
            }
            else
            {
                IsEditing = false;
                return false;
            }
        }

        /// <summary>
        /// Requires a user-created model with a non-empty name that is either a raw-discovered flow
        /// or unreachable. For example, a reachable user-created device gives false; the same
        /// device once unreachable gives true.
        /// </summary>
        public void UpdateCanBeDeleted() => CanBeDeleted = (m_aes67Flow?.IsRawDiscovered() == true || !IsReachable) && IsEditable && !string.IsNullOrEmpty(Name);

        /// <summary>
        /// True as soon as any channel wrapper reports `IsPatched`; false with no channels.
        /// </summary>
        public void UpdateIsPatched() => IsPatched = m_channels.Values.Any(x => x.IsPatched);

        /// <summary>
        /// The parent's `PatchToNone` entry is always visible. Any other entry needs channels or to
        /// be editable, and then either its `Type` must match the parent's, or it must be a
        /// raw-discovered AES67 flow while the parent allows raw patching over Dante. When `Type`
        /// is `Aes67`, the constructor guarantees `m_aes67Flow` is set.
        /// </summary>
        public void UpdateIsVisible()
        {
            if (this == Parent.PatchToNone)
                IsVisible = true;
            else if (m_channels.Count > 0 || IsEditable)
            {
                if (Type == Parent.Type)
                    IsVisible = true;
                else if (Type == AoipType.Aes67 && Parent.AllowAes67RawPatchOnDante && m_aes67Flow.IsRawDiscovered())
                    IsVisible = true;
                else
                    IsVisible = false;
            }
            else
                IsVisible = false;
        }

        #endregion
    }
}
