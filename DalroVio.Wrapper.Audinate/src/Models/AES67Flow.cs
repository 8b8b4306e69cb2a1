using System;
using System.Net;

using DalroVio.Wrapper.Audinate.Events;
using DalroVio.Wrapper.Audinate.Internal;
using DalroVio.Wrapper.Audinate.Models.Internal;

namespace DalroVio.Wrapper.Audinate.Models
{
    /// <summary>
    /// Represents an AES67 media flow, either discovered from the network or user-created from an SDP descriptor.
    /// </summary>
    public class AES67Flow : ObservableObject
    {
        /// <summary>
        /// Only the SDP constructor sets this; flows built from discovery or by cloning leave it
        /// null.
        /// </summary>
        private readonly SdpData? m_sdpData;
        private uint m_channels;
        private DanteDevice? m_danteDeviceTwin;
        private uint m_encoding;
        private IPAddress? m_ipAddress;
        private bool m_isReachable;
        /// <summary>
        /// Can be lower than m_channels when a handler keeps the public count from shrinking.
        /// </summary>
        private uint m_lastRealChannels;
        private uint m_port;
        private IPAddress? m_rdpIpAddress;
        private uint m_sampleRate;

        /// <summary>
        /// Occurs when a discovered AES67 flow is about to report fewer channels than before.
        /// </summary>
        /// <remarks>
        /// Set <see cref="CancellableValueEventArgs{T}.Cancel"/> to <see langword="true"/> to keep the
        /// previous public channel count while still storing the reduced real channel count internally.
        /// </remarks>
        public event EventHandler<CancellableValueEventArgs<uint>>? ChannelsDiminishing;

        /// <summary>
        /// Gets the number of public channels exposed by this flow.
        /// For discovered flows this can be protected from temporary diminishing while
        /// <see cref="LastRealChannels"/> preserves the actual advertised value.
        /// </summary>
        public uint Channels
        {
            get => this.m_channels;
            private set => SetField(ref this.m_channels, value);
        }

        /// <summary>
        /// Gets a value indicating whether this flow was created locally instead of discovered on the network.
        /// </summary>
        public bool CreatedByUser { get; private set; }

        /// <summary>
        /// Gets the AES67 encoding value from the flow or SDP media description.
        /// </summary>
        public uint Encoding
        {
            get => this.m_encoding;
            private set => SetField(ref this.m_encoding, value);
        }

        /// <summary>
        /// Gets the multicast or unicast IP address used by the AES67 media flow, when it can be parsed.
        /// </summary>
        public IPAddress? IpAddress
        {
            get => this.m_ipAddress;
            private set => SetField(ref this.m_ipAddress, value);
        }

        /// <summary>
        /// Gets a value indicating whether the flow is currently reachable.
        /// </summary>
        public bool IsReachable
        {
            get => this.m_isReachable;
            protected set => SetField(ref this.m_isReachable, value);
        }

        /// <summary>
        /// Gets the last-known channel count reported by discovery before any protected-channel handling.
        /// </summary>
        public uint LastRealChannels
        {
            get => this.m_lastRealChannels;
            private set => SetField(ref this.m_lastRealChannels, value);
        }

        /// <summary>
        /// Gets the user-visible flow name.
        /// </summary>
        public string Name { get; internal set; }

        /// <summary>
        /// Gets the UDP port used by the AES67 media flow.
        /// </summary>
        public uint Port
        {
            get => this.m_port;
            private set => SetField(ref this.m_port, value);
        }

        /// <summary>
        /// Gets the raw SDP descriptor when this flow was created from an SDP file or SDP text.
        /// Returns <see langword="null"/> for native discovery-created flows.
        /// </summary>
        public string? RawSdp { get; }

        /// <summary>
        /// Gets the RDP stream address advertised by the AES67 flow, when present.
        /// </summary>
        public IPAddress? RDPStreamAddress
        {
            get => this.m_rdpIpAddress;
            private set => SetField(ref this.m_rdpIpAddress, value);
        }

        /// <summary>
        /// Gets the AES67 media sample rate.
        /// </summary>
        public uint SampleRate
        {
            get => this.m_sampleRate;
            private set => SetField(ref this.m_sampleRate, value);
        }

        /// <summary>
        /// m_channels starts at 0, and a uint report is never below 0, so the first update always
        /// takes the reported count without raising ChannelsDiminishing.
        /// </summary>
        internal AES67Flow(AES67FlowStruct flow)
        {
            Name = NativeMarshalling.ToUtf8String(flow.name);

            UpdateFlowInfos(flow);
        }

        /// <summary>
        /// Writes backing fields directly so construction raises no PropertyChanged.
        /// RDPStreamAddress stays null and the flow starts reachable.
        /// </summary>
        internal AES67Flow(string rawSdp, SdpData data)
        {
            RawSdp = rawSdp;
            m_sdpData = data;

            Name = data.FlowName;
            this.m_channels = data.NumChannels;
            this.m_port = data.MulticastPort;
            this.m_encoding = (uint)data.Encoding;
            this.m_ipAddress = data.MulticastIp;
            this.m_sampleRate = data.SampleRate;
            this.m_lastRealChannels = data.NumChannels;
            CreatedByUser = true;
            this.m_isReachable = true;
        }

        /// <summary>
        /// Throws for a null or empty name. Name, CreatedByUser and the channel count come from the
        /// arguments, not from cloneFrom. Raw SDP and SDP data are not copied, so a clone reports
        /// IsRawDiscovered as false.
        /// </summary>
        internal AES67Flow(string name, bool createdByUser, uint channels, AES67Flow? cloneFrom = null)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(nameof(name), "AES67 flow name must not be null and not empty");
            }

            Name = name;
            CreatedByUser = createdByUser;
            this.m_channels = channels;

            if (cloneFrom is not null)
            {
                IsReachable = cloneFrom.IsReachable;
                m_rdpIpAddress = cloneFrom.RDPStreamAddress;
                m_encoding = cloneFrom.Encoding;
                m_lastRealChannels = cloneFrom.LastRealChannels;
                m_ipAddress = cloneFrom.IpAddress;
                m_port = cloneFrom.Port;
                m_sampleRate = cloneFrom.SampleRate;
            }
        }

        /// <summary>
        /// LastRealChannels becomes 0 so the twin marks every transmit channel as user-created.
        /// Channels is left alone so the twin keeps its channel count.
        /// </summary>
        internal void BecomeOffline()
        {
            CreatedByUser = true;
            IsReachable = false;
            LastRealChannels = 0;
            // Runs last so the twin reads the final state. No twin exists until ToDanteDevice has
            // been called.
            m_danteDeviceTwin?.SyncToFlow(this);
        }

        internal void UpdateFlowInfos(AES67FlowStruct flow)
        {
            // An address that cannot be parsed becomes null instead of throwing.
            IpAddress = IPAddress.TryParse(NativeMarshalling.ToUtf8String(flow.ipAddress), out var ip) ? ip : null;
            Port = flow.port;
            IsReachable = flow.reachable;
            RDPStreamAddress = IPAddress.TryParse(NativeMarshalling.ToUtf8String(flow.rdpStreamAddress), out var rdpIp) ? rdpIp : null;
            // Recorded before the comparison, so it follows the advertised count even when the
            // shrink is cancelled.
            LastRealChannels = flow.channels;
            // The event is raised only on a decrease. Example: Channels 8 and a report of 4. If a
            // handler cancels, Channels stays 8 while LastRealChannels is 4. Otherwise Channels
            // becomes 4.
            Channels = flow.channels >= Channels || !OnChannelsDiminishing(flow.channels) ? flow.channels : Channels;
            SampleRate = flow.sampleRate;
            Encoding = flow.encoding;
            // Synced after every property is set so the twin sees the matching Channels and
            // LastRealChannels.
            m_danteDeviceTwin?.SyncToFlow(this);
        }

        /// <summary>
        /// Raises <see cref="ChannelsDiminishing"/> and returns whether the diminishing update was cancelled.
        /// </summary>
        /// <param name="channelsNum">The newly reported but smaller channel count.</param>
        /// <returns>
        /// <see langword="true"/> when at least one handler cancelled the diminishing update and requested
        /// protection of <see cref="Channels"/>; otherwise <see langword="false"/>.
        /// </returns>
        protected bool OnChannelsDiminishing(uint channelsNum)
        {
            // A local copy keeps the null check and the call on the same delegate.
            var handler = ChannelsDiminishing;
            if (handler is null)
            {
                return false;
            }

            var args = new CancellableValueEventArgs<uint>(channelsNum);
            handler(this, args);
            // All handlers share one args instance, so the result is Cancel as left by the last
            // handler that ran.
            return args.Cancel;
        }

        /// <summary>
        /// Builds SDP patching information for this flow, including raw SDP patching data when the flow has SDP data.
        /// </summary>
        /// <param name="channelToPatch">The channel label, AES67 label, or channel name to patch.</param>
        /// <returns>Patching data that contains the channel label and, when available, raw SDP patching data.</returns>
        public virtual PatchingData GetPatchingData(string channelToPatch)
        {
            return new PatchingData(channelToPatch, Name, m_sdpData?.ToRawPatchingData());
        }

        /// <summary>
        /// Gets a value indicating whether the flow is associated with raw SDP data.
        /// This returns <see langword="true"/> for SDP-created flows.
        /// </summary>
        public virtual bool IsRawDiscovered()
        {
            // True only for flows built from SDP text.
            return m_sdpData.HasValue;
        }

        /// <summary>
        /// Gets the cached Dante receiver-side representation for this flow, creating it on first request.
        /// </summary>
        /// <returns>The cached <see cref="DanteDevice"/> twin for this AES67 flow.</returns>
        public DanteDevice ToDanteDevice()
        {
            // Built once and then reused. From then on every UpdateFlowInfos and BecomeOffline
            // call resyncs this same instance.
            return m_danteDeviceTwin ??= new DanteDevice(this);
        }
    }
}
