/*
 * Models one digital audio input that can be patched (tapped) to a network channel. Editing
 * Tapping sends a patch command indexed by GlobalIndex plus Offset and updates TappedDevice and
 * TappedChannel for display. For AES67, the channel number is turned into a "CH nn" label. A
 * matched RxChannel, when set, drives TappingStatus through its Status changes. PatchDanteSync
 * sets a patch and, while the link is active, polls until the remote state matches.
 */
namespace DalroVio.Audio.Common
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading;

    using DalroVio.Wrapper.Audinate.Models;
    using DalroVio.Wrapper.Audinate.Enums;

    using DalroVio.Audio.Common.Commands;
    using DalroVio.Audio.Common.Components;
    using DalroVio.Entities;
    using DalroVio.Entities.Components;
    using DalroVio.Entities.Components.Base;
    using DalroVio.Entities.Components.Generic;
    using DalroVio.Entities.Extensions;
    using DalroVio.Entities.Interfaces;
    using DalroVio.Extensions;
    using DalroVio.Serialization;
    using DalroVio.Wrapper.Audinate;

    public class DigitalSignalSource : GenericSignalSource
    {
        /// <summary>
        /// The field behind MatchedRxChannel. Only the setter changes it, so that subscribing and
        /// unsubscribing stay paired.
        /// </summary>
        private RxChannel m_matchedRxChannel;
        private string m_tappedChannel;
        private string m_tappedDevice;

        /// <summary>
        /// This is true only when the root model supports AES67 sources and not Dante sources.
        /// </summary>
        public bool IsAes67Source { get; protected init; }

        /// <summary>
        /// The setter moves the Status subscription from the old channel to the new one and copies
        /// its status at once. Null becomes Unpatched. Assigning the same instance again does
        /// nothing.
        /// </summary>
        public RxChannel MatchedRxChannel
        {
            get => m_matchedRxChannel;
            set
            {
                if (m_matchedRxChannel == value)
                {
                    return;
                }

                if (m_matchedRxChannel != null)
                {
                    m_matchedRxChannel.PropertyChanged -= MatchedRxChannel_PropertyChanged;
                }

                m_matchedRxChannel = value;

                if (m_matchedRxChannel != null)
                {
                    m_matchedRxChannel.PropertyChanged += MatchedRxChannel_PropertyChanged;
                    TappingStatus.UpdateRemoteState(m_matchedRxChannel.Status);
                }
                else
                {
                    TappingStatus.UpdateRemoteState(RxStatus.Unpatched);
                }

                OnPropertyChanged(nameof(MatchedRxChannel));
            }
        }

        /// <summary>
        /// This is a display string. For AES67 it is a "CH nn" label, not the raw channel value.
        /// </summary>
        public string TappedChannel
        {
            get => m_tappedChannel;
            private set
            {
                if (m_tappedChannel == value)
                {
                    return;
                }

                m_tappedChannel = value;

                OnPropertyChanged(nameof(TappedChannel));
            }
        }

        public string TappedDevice
        {
            get => m_tappedDevice;
            private set
            {
                if (m_tappedDevice == value)
                {
                    return;
                }

                m_tappedDevice = value;

                OnPropertyChanged(nameof(TappedDevice));
            }
        }

        public PatchingComponent Tapping { get; }

        public RemoteComponent<RxStatus> TappingStatus { get; }

        public DigitalSignalSource(string blockId, IComponentContainer parent, int offset = 0)
            : base(blockId, parent, offset)
        {
            // Default
            IsAes67Source = (RootEntity?.Model as ISupportAes67Source) is { } so and not ISupportDanteSource;
            LocalizationId = IsAes67Source ? "digitalsignalsource_aes67" : "digitalsignalsource";

            // A patch edit sends PatchDanteChannelCommand with the channel index GlobalIndex +
            // Offset as text. For example, GlobalIndex 3 and Offset 16 give "19".
            Tapping = new PatchingComponent(this, new StateDetails<PatchingData>(PatchingData.None), value =>
            {
                InvokeCommand(
                     new PatchDanteChannelCommand(
                        (GlobalIndex + Offset).ToString(),
                        value)
                    );
            },
             IsNotInitializing, "tapping");
            AddComponent(Tapping);

            // This handler recomputes the display strings every time the editable patch changes.
            Tapping.PropertyChanged += Tapping_PropertyChanged;

            // TappingStatus only holds the remote RxStatus. It starts as Unpatched and is updated
            // from MatchedRxChannel.
            TappingStatus = new RemoteComponent<RxStatus>(this, new StateDetails<RxStatus>(RxStatus.Unpatched), nameof(TappingStatus));
        }

        private void MatchedRxChannel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(RxChannel.Status))
            {
                var rxChannel = MatchedRxChannel;
                // The channel is read once into a local. If it has been cleared, the status falls
                // back to Unpatched.
                TappingStatus.UpdateRemoteState(rxChannel?.Status ?? RxStatus.Unpatched);
            }
        }

        private void Tapping_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Tapping.EditableState))
            {
                var patching = Tapping.EditableState;

                string deviceName;
                string channelDescription;

                // Patches that carry RawData also take the AES67 path, even when the model is not
                // AES67.
                if (IsAes67Source || patching.RawData.HasValue)
                {
                    // AES67 channel requires a "label" trick as Device name and channel number are
                    // coded together while we need to show device and channel name separately in UI.
                    if (!DolbyAes67Flow.ExtractNameAndOffset(patching.Device, out deviceName, out var patchingOffset))
                    {
                        // If the device label has no encoded offset, the raw device name is used
                        // and the offset is zero.
                        deviceName = patching.Device;
                        patchingOffset = 0;
                    }

                    // A numeric channel is shifted by the offset. For example, Channel "3" with
                    // offset 8 gives GetAes67ChannelDescription(11), which is "CH 12". Text that
                    // is not numeric passes through unchanged.
                    channelDescription = int.TryParse(patching.Channel, out var patchingNumber)
                        ? GetAes67ChannelDescription(patchingNumber + patchingOffset)
                        : patching.Channel;
                }
                else
                {
                    deviceName = patching.Device;
                    channelDescription = patching.Channel;
                }

                TappedDevice = deviceName;
                TappedChannel = channelDescription;
            }
        }

        protected override void DisposeComponents()
        {
            // Breaking binding to rx channels.
            MatchedRxChannel = null;
            base.DisposeComponents();
        }

        /// <summary>
        /// This maps a zero-based number to a one-based, two-digit label. For example, 0 gives "CH
        /// 01", 9 gives "CH 10" and 99 gives "CH 100".
        /// </summary>
        public static string GetAes67ChannelDescription(int num) => $"CH {num + 1:00}";

        /// <summary>
        /// Get label trickline among us.
        /// Works for both Dante and AES67 channels if TappedChannel is used for sync.
        /// </summary>
        /// <returns>A channel <see langword="string"/> id.</returns>
        public string GetTappedChannelPatchable()
        {
            // Non-AES67, null or empty values are returned as they are. Otherwise the last word is
            // taken as the one-based number and made zero-based. For example, "CH 12" gives "11".
            // A last word that is not numeric returns the whole string.
            string tappedChannel = TappedChannel;

            if (!IsAes67Source || string.IsNullOrEmpty(tappedChannel))
            {
                return tappedChannel;
            }

            string[] words = tappedChannel.Split(' ');
            string channel = words.Last();

            if (!int.TryParse(channel, out int temp))
            {
                return tappedChannel;
            }

            temp = temp - 1;
            channel = temp.ToString();

            return channel;
        }

        public bool IsPatchedToDante()
        {
            // The source counts as patched only when neither the device nor the channel is "N/D"
            // or empty.
            return !TappedDevice.IsAny(new[] { "N/D", string.Empty }) &&
                     !TappedChannel.IsAny(new[] { "N/D", string.Empty });
        }

        public bool PatchDanteSync(string channelLabel, string deviceName)
        {
            return PatchDanteSync(new PatchingData(channelLabel, deviceName));
        }

        public bool PatchDanteSync(PatchingData patching)
        {
            // The editable state is set first, which triggers the patch command.
            Tapping.EditableState = patching;

            // With no active link there is nothing to wait for, so the call reports success at
            // once.
            if (!IsLinkActive())
            {
                return true;
            }

            const int ReferenceSyncWaitTime = 10000;   // 10 sec
            const int SyncRefreshRate = 500;            // 500ms

            // This polls up to 20 times (10000 / 500), sleeping 500 ms between checks. The calling
            // thread blocks for up to about 10 seconds.
            for (var index = 0; index < ReferenceSyncWaitTime / SyncRefreshRate; index++)
            {
                if (Tapping.RemoteState == Tapping.EditableState)
                {
                    return true;
                }

                Thread.Sleep(SyncRefreshRate);
            }

            // The last check covers a remote update that arrives during the final sleep.
            return Tapping.RemoteState == Tapping.EditableState;
        }
    }
}
