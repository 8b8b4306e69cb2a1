/*
 * Keeps the state of a KAmplifier's KAESOP board as a component container: seventeen remote
 * components hold its settings and read-back values, and four RJ45Port and three AES3Stream
 * children sit below it. _Initialize must run once after construction; it builds the components,
 * then the children, then listens for the amplifier's firmware changes. Device data arrives
 * through the _Update... handlers, which write into the components' remote state. Local edits
 * leave through command callbacks that call Amplifier.InvokeCommand. A ushort modifications
 * counter, behind its own lock, decides whether an incoming status may overwrite local state, and
 * sent edits advance it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Commands.KAESOP;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.KAESOP;
using DalroVio.Audio.Common.KDSP;
using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Common.Operations.KAESOP;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.KSeries;
using DalroVio.Audio.Windows;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Extensions;
using DalroVio.Entities.Firmware;
using DalroVio.Extensions;
using DalroVio.Network.Abstraction;
using IComponent = DalroVio.Entities.Components.IComponent;

namespace DalroVio.Audio.Models
{
    /// <summary>
    /// NetworkMode, IP, Subnet and Gateway are plain notifying properties that InitializeComponents
    /// keeps in step with the remote AddressingMode and Static... components, so bindings can watch
    /// them without touching the components.
    /// </summary>
    public sealed class Kaesop : FeatureableComponentContainer, IHaveNetworkConfig
    {
        /// <summary>
        /// Passed as the resetDeadline argument on every Amplifier.InvokeCommand call this board
        /// makes, including the network-config path in setAddressingMode.
        /// </summary>
        private const bool RESET_DEADLINE = false;

        /// <summary>
        /// Sizes of the child arrays; the stream and port properties below read fixed indexes 0..2
        /// and 0..3, so these counts must not shrink.
        /// </summary>
        private const int AES3_STREAMS_COUNT = 3;
        private const int RJ45_PORTS_COUNT = 4;

        /// <summary>
        /// Delay handed to Amplifier.InvokeCommand for every command this board sends, both through
        /// InvokeCommandAndUpdateCounter and through setAddressingMode.
        /// </summary>
        private static readonly TimeSpan m_InvokeDelay = TimeSpan.FromMilliseconds(200);

        /// <summary>
        /// Two separate locks, so reading or clearing the CRC never waits on the modifications
        /// counter and the reverse.
        /// </summary>
        private readonly object m_CRCSyncRoot = new object();
        private readonly object m_ModificationsSyncRoot = new object();
        /// <summary>
        /// Null means no CRC is held; _AllowRemoteStatesRefresh resets it to null together with the
        /// counter.
        /// </summary>
        private ushort? m_CRC;
        private DateTime m_LastRefresh;
        /// <summary>
        /// Null means no device counter has been adopted yet. While it is null, CheckCanModify
        /// accepts every status and UpdateModificationCounter leaves it null.
        /// </summary>
        private ushort? m_ModificationsCounter;
        private RJ45Port[] m_Ports;
        private AES3Stream[] m_Streams;
        private IPAddress m_gateway;
        private IPAddress m_hypotheticalIP;
        private IPAddress m_ip;
        private NetworkRouting m_networkMode;
        private IPAddress m_subnet;

        private static TimeSpan? GetMaximumRefreshDelay()
        {
            return null;
        }

        /// <summary>
        /// Argument positions map one to one onto the collection's fields. Callers pass null for
        /// every field they do not set, so the AES3 gain command passes its value in the fourth
        /// slot and null in the other nine.
        /// </summary>
        private static KAESOPParametersCollection GetParametersCollection(IPAddress address, IPAddress subnet,
            IPAddress gateway, double? gain, AddressingMode? addressing, SwitchBehaviour? behaviour,
            AES3InputRouting? input, AES3ChannelSource? channelSource, int? wdtReset, AES3NoLinkBehaviour? ifNoLink)
        {
            return new KAESOPParametersCollection
            {
                StaticIpAddress = address,
                StaticSubnetMask = subnet,
                StaticGateway = gateway,
                AES3Gain = gain,
                AddressingMode = addressing,
                SwitchBehaviour = behaviour,
                InputRouting = input,
                ChannelSource = channelSource,
                WDTResetCounter = wdtReset,
                IfNoLink = ifNoLink
            };
        }

        #region Public Properties
        public NetworkRouting NetworkMode
        {
            get { return m_networkMode; }
            set
            {
                // Value compare on the enum, so assigning the current mode raises no
                // PropertyChanged.
                if (m_networkMode == value) return;
                m_networkMode = value;
                OnPropertyChanged(nameof(NetworkMode));
            }
        }
        public IPAddress IP
        {
            get { return m_ip; }
            set
            {
                // Compared by reference, so assigning a different IPAddress instance with the same
                // address still raises PropertyChanged; assigning the same instance does not.
                if (ReferenceEquals(m_ip, value)) return;
                m_ip = value;
                OnPropertyChanged(nameof(IP));
            }
        }
        public IPAddress HypotheticalIP
        {
            get { return m_hypotheticalIP; }
            set
            {
                if (ReferenceEquals(m_hypotheticalIP, value)) return;
                m_hypotheticalIP = value;
                OnPropertyChanged(nameof(HypotheticalIP));
            }
        }
        public IPAddress Subnet
        {
            get { return m_subnet; }
            set
            {
                if (ReferenceEquals(m_subnet, value)) return;
                m_subnet = value;
                OnPropertyChanged(nameof(Subnet));
            }
        }
        public IPAddress Gateway
        {
            get { return m_gateway; }
            set
            {
                if (ReferenceEquals(m_gateway, value)) return;
                m_gateway = value;
                OnPropertyChanged(nameof(Gateway));
            }
        }
        /// <summary>
        /// Set only by _Initialize; a non-null value is what makes a second _Initialize call throw.
        /// </summary>
        public KAmplifier Amplifier { get; private set; }
        public RemoteComponent<IPAddress> StaticIPAddress { get; private set; }
        public RemoteComponent<IPAddress> StaticSubnetMask { get; private set; }

        public RemoteComponent<IPAddress> StaticGateway { get; private set; }

        public RemoteableComponent.WithCommand<double> AES3Gain { get; private set; }

        public RemoteComponent<AddressingMode> AddressingMode { get; private set; }

        public RemoteableComponent.WithCommand<SwitchBehaviour> SwitchBehaviour { get; private set; }

        public RemoteableComponent.WithCommand<AES3InputRouting> InputRouting { get; private set; }

        public RemoteableComponent.WithCommand<AES3ChannelSource> ChannelSource { get; private set; }

        public RemoteComponent<AES3DecoderType> AES3Decoder1 { get; private set; }

        public RemoteComponent<AES3DecoderType> AES3Decoder2 { get; private set; }

        public RemoteComponent<DACType> DAC { get; private set; }

        public RemoteComponent<IPAddress> IPAddress { get; private set; }

        public RemoteComponent<IPAddress> SubnetMask { get; private set; }

        public RemoteComponent<IPAddress> NetworkGateway { get; private set; }

        public RemoteComponent<PhysicalAddress> MacAddress { get; private set; }

        public RemoteComponent<int> WDTResetCounter { get; private set; }
        #endregion

        #region Public Properties
        /// <summary>
        /// Ports 0 and 1 are the rear pair; the index each port receives in InitializeChildren is
        /// the same one read here.
        /// </summary>
        public RJ45Port RearPort1
        {
            get { return m_Ports[0]; }
        }

        public RJ45Port RearPort2
        {
            get { return m_Ports[1]; }
        }

        /// <summary>
        /// Ports 2 and 3 are the front pair.
        /// </summary>
        public RJ45Port FrontPort1
        {
            get { return m_Ports[2]; }
        }
        public RJ45Port FrontPort2
        {
            get { return m_Ports[3]; }
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Stream 0 is the rear stream; streams 1 and 2 follow as AES3Stream1 and AES3Stream2.
        /// </summary>
        public AES3Stream AES3StreamRear
        {
            get { return m_Streams[0]; }
        }

        public AES3Stream AES3Stream1
        {
            get { return m_Streams[1]; }
        }

        public AES3Stream AES3Stream2
        {
            get { return m_Streams[2]; }
        }
        #endregion
        public RemoteableComponent.WithCommand<AES3NoLinkBehaviour> AES3NoLinkBehaviour { get; private set; }
        #region Public Properties
        public bool SupportsIfNoLinkBehaviour
        {
            get
            {
                // Unknown firmware counts as supported: a null FirmwareVersion or
                // FirmwareVersion.Empty gives true. Otherwise the version must reach KAmplifier's
                // KAESOP threshold. This flag gates the no-link command, the realign command and
                // the CRC input.
                return Amplifier.FirmwareVersion is null || Amplifier.FirmwareVersion == FirmwareVersion.Empty ||
                       Amplifier.FirmwareVersion.Version >= KAmplifier.SupportsAES3NoLinkKBehaviourKAESOPFirmwareVersion;
            }
        }
        #endregion
        #region Constructors
        internal Kaesop()
        {
        }
        /// <summary>
        /// Must be called once, right after the internal constructor; all component and child
        /// properties stay null until it runs.
        /// </summary>
        internal void _Initialize(KAmplifier parent)
        {
            if (Amplifier != null)
            {
                throw new InvalidOperationException("The channel is already initialized!");
            }
            Amplifier = parent;
            m_LastRefresh = DateTime.MinValue;

            // Initialize components
            {
                // Components are built before the children, and the amplifier subscription comes
                // last, after everything it may notify about exists.
                InitializeComponents();
            }

            // Initialize children
            {
                InitializeChildren();
            }
            // The handler is attached to the parent here; the shown code never detaches it.
            Amplifier.PropertyChanged += OnAmplifierPropertyChanged;
        }
        #endregion

        #region Private methods
        private void OnAmplifierPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Re-raises a firmware change as a SupportsIfNoLinkBehaviour change, because that
            // property is computed from Amplifier.FirmwareVersion and raises nothing on its own.
            if (e.PropertyName.Equals(nameof(KAmplifier.FirmwareVersion)))
            {
                OnPropertyChanged(nameof(SupportsIfNoLinkBehaviour));
            }
        }
        private void InitializeComponents()
        {
            // Direct cast, so a model that does not implement IComponentAwareEntityModel throws
            // InvalidCastException here. Every component below takes its state details from this
            // model through a descriptor.
            var amplifier = (IComponentAwareEntityModel)Amplifier.Model;

            // Addressing mode

            AddressingMode = new RemoteComponent<AddressingMode>(this,
                amplifier.GetStateDetails<EnumerableStateDetails<AddressingMode>>(
                    AddressingModeStateDescriptor.Instance));
            // Each remote change of the addressing mode is converted with ToNetworkRouting and
            // stored in NetworkMode, which only notifies when the converted value differs.
            AddressingMode.ExecuteOnRemoteStateChanged((sender, e) => NetworkMode = AddressingMode.RemoteState.ToNetworkRouting());

            // AES3 Decoder 1

            AES3Decoder1 = new RemoteComponent<AES3DecoderType>(this,
                amplifier.GetStateDetails<EnumerableStateDetails<AES3DecoderType>>(
                    AES3DecoderTypeStateDescriptor.Instance));

            // AES3 Decoder 2

            AES3Decoder2 = new RemoteComponent<AES3DecoderType>(this,
                amplifier.GetStateDetails<EnumerableStateDetails<AES3DecoderType>>(
                    AES3DecoderTypeStateDescriptor.Instance));

            // AES3 Gain

            AES3Gain = new RemoteableComponent.WithCommand<double>(this,
                amplifier.GetStateDetails<NumericalChangeableStateDetails>(KaesopAES3GainStateDescriptor.Instance),
                value => InvokeCommandAndUpdateCounter(
                    new SetParameters(GetParametersCollection(null, null, null, value, null, null, null, null, null,
                        null))));

            // Channel Source

            ChannelSource = new RemoteableComponent.WithCommand<AES3ChannelSource>(this,
                amplifier.GetStateDetails<EnumerableStateDetails<AES3ChannelSource>>(
                    AES3ChannelSourceStateDescriptor.Instance),
                value => InvokeCommandAndUpdateCounter(
                    new SetParameters(GetParametersCollection(null, null, null, null, null, null, null, value, null,
                        null))));

            // DAC

            DAC = new RemoteComponent<DACType>(this,
                amplifier.GetStateDetails<EnumerableStateDetails<DACType>>(DACTypeStateDescriptor.Instance));

            // Current IP address

            IPAddress = new RemoteComponent<IPAddress>(this,
                amplifier.GetStateDetails<IPAddressStateDetails>(CurrentIPAddressStateDescriptor.Instance));

            // Current Gateway

            NetworkGateway = new RemoteComponent<IPAddress>(this,
                amplifier.GetStateDetails<IPAddressStateDetails>(CurrentGatewayStateDescriptor.Instance));

            // Current Subnet Mask

            SubnetMask = new RemoteComponent<IPAddress>(this,
                amplifier.GetStateDetails<IPAddressStateDetails>(CurrentSubnetMaskStateDescriptor.Instance));

            // Current MAC address

            MacAddress = new RemoteComponent<PhysicalAddress>(this,
                amplifier.GetStateDetails<MACAddressStateDetails>(CurrentMACAddressStateDescriptor.Instance));

            // Input Routing

            this.InputRouting = new RemoteableComponent.WithCommand<AES3InputRouting>(
                this, amplifier.GetStateDetails<EnumerableStateDetails<AES3InputRouting>>(
                    AES3RoutingStateDescriptor.Instance),
                value => InvokeCommandAndUpdateCounter(
                    new SetParameters(GetParametersCollection(null, null, null, null, null, null, value, null, null,
                        null))));

            // Static Gateway

            StaticGateway = new RemoteComponent<IPAddress>(this,
                amplifier.GetStateDetails<IPAddressStateDetails>(StaticGatewayStateDescriptor.Instance));
            // The static gateway, IP and subnet components copy each new remote value into the
            // matching plain property. The same pattern repeats for StaticIPAddress and
            // StaticSubnetMask below.
            StaticGateway.ExecuteOnRemoteStateChanged((sender, e) => Gateway = StaticGateway.RemoteState);

            // Static IP address

            StaticIPAddress = new RemoteComponent<IPAddress>(this,
                amplifier.GetStateDetails<IPAddressStateDetails>(StaticIPAddressStateDescriptor.Instance));
            StaticIPAddress.ExecuteOnRemoteStateChanged((sender, e) => IP = StaticIPAddress.RemoteState);

            // Static Subnet Mask

            StaticSubnetMask = new RemoteComponent<IPAddress>(this,
                amplifier.GetStateDetails<IPAddressStateDetails>(StaticSubnetMaskStateDescriptor.Instance));
            StaticSubnetMask.ExecuteOnRemoteStateChanged((sender, e) => Subnet = StaticSubnetMask.RemoteState);


            // Switch Behaviour

            SwitchBehaviour = new RemoteableComponent.WithCommand<SwitchBehaviour>(this,
                amplifier.GetStateDetails<EnumerableStateDetails<SwitchBehaviour>>(
                    SwitchBehaviourStateDescriptor.Instance),
                value => InvokeCommandAndUpdateCounter(
                    new SetParameters(GetParametersCollection(null, null, null, null, null, value, null, null, null,
                        null))));

            // WDT reset counter

            WDTResetCounter = new RemoteComponent<int>(this,
                amplifier.GetStateDetails<DiscreteStateDetails>(WDTResetCountStateDescriptor.Instance));
            // AES3 no link behaviour

            AES3NoLinkBehaviour = new RemoteableComponent.WithCommand<AES3NoLinkBehaviour>(this,
                amplifier.GetStateDetails<EnumerableStateDetails<AES3NoLinkBehaviour>>(
                    KaesopAES3NoLinkBehaviourStateDescriptor.Instance),
                value =>
                {
                    // When the firmware is below the threshold the edit is dropped: no command is
                    // sent and the counter is not bumped.
                    if (SupportsIfNoLinkBehaviour)
                        InvokeCommandAndUpdateCounter(
                            new SetParameters(GetParametersCollection(null, null, null, null, null, null, null, null,
                                null, value)));
                }, IsNotInitializing, "KAESOP AES3 no link behaviour");

            // Resynchronization is requested with IsNotInitializing as the condition, so these
            // five command-backed components get no sync request while the amplifier reports
            // IsInitializing.
            AES3Gain.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            ChannelSource.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            InputRouting.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            SwitchBehaviour.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            AES3NoLinkBehaviour.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
        }

        /// <summary>
        /// Reads the parent's flag on each call, so it needs Amplifier set, which _Initialize does
        /// before building components.
        /// </summary>
        private bool IsNotInitializing() => !Amplifier.IsInitializing;

        /// <summary>
        /// Each child gets this board and its array index. Streams are built before ports, but
        /// GetChildren yields ports first.
        /// </summary>
        private void InitializeChildren()
        {
            m_Streams = new AES3Stream[AES3_STREAMS_COUNT];
            for (var n = 0; n < m_Streams.Length; n++)
            {
                m_Streams[n] = new AES3Stream();
                m_Streams[n]._Initialize(this, n);
            }
            m_Ports = new RJ45Port[RJ45_PORTS_COUNT];
            for (var n = 0; n < m_Ports.Length; n++)
            {
                m_Ports[n] = new RJ45Port();
                m_Ports[n]._Initialize(this, n);
            }
        }
        /// <summary>
        /// Mixes sources. Network fields, the addressing mode and the WDT counter come from remote
        /// state, while the four command-backed settings and the no-link behaviour come from
        /// editable state. The resulting collection's GetCRC gives the checksum.
        /// </summary>
        private ushort ComputeEditableStateCRC()
        {
            var ip = StaticIPAddress.RemoteState;
            var subnet = StaticSubnetMask.RemoteState;
            var gateway = StaticGateway.RemoteState;
            var gain = AES3Gain.EditableState;
            var addrMode = AddressingMode.RemoteState;
            var switchBehaviour = SwitchBehaviour.EditableState;
            var inputRouting = InputRouting.EditableState;
            var chanSource = ChannelSource.EditableState;
            int? wdtCounter = WDTResetCounter.RemoteState;
            // Left null when unsupported, so old firmware gets a CRC taken over the same fields
            // the realign command sends.
            var ifNoLink = SupportsIfNoLinkBehaviour ? (AES3NoLinkBehaviour?)AES3NoLinkBehaviour.EditableState : null;
            return GetParametersCollection(ip, subnet, gateway, gain, addrMode, switchBehaviour, inputRouting, chanSource, 
                wdtCounter, ifNoLink).GetCRC();
        }

        /// <summary>
        /// Copies editable into remote state for the five command-backed components only; the
        /// network and read-only components are not touched.
        /// </summary>
        private void RealignRemoteStateFromEditableState()
        {
            AES3Gain.UpdateRemoteState(AES3Gain.EditableState);
            SwitchBehaviour.UpdateRemoteState(SwitchBehaviour.EditableState);
            InputRouting.UpdateRemoteState(InputRouting.EditableState);
            ChannelSource.UpdateRemoteState(ChannelSource.EditableState);
            AES3NoLinkBehaviour.UpdateRemoteState(AES3NoLinkBehaviour.EditableState);
        }
        public void SetAutoAddressingMode()
        {
            // Sends only when the remote mode is not already Auto; the static fields go as null.
            if (AddressingMode.RemoteState != Common.KAESOP.AddressingMode.Auto)
            {
                setAddressingMode(Common.KAESOP.AddressingMode.Auto, null, null, null);
            }
        }
        public void SetStaticAddressingMode(IPAddress address, IPAddress subnet, IPAddress gateway)
        {
            // Sends when the mode is not Static or any of the three addresses differs from remote
            // state under IPAddressExtensions.Compare. Passing all three current values with the
            // mode already Static sends nothing.
            if (AddressingMode.RemoteState != Common.KAESOP.AddressingMode.Static ||
                IPAddressExtensions.Compare(address, StaticIPAddress.RemoteState) != 0 ||
                IPAddressExtensions.Compare(subnet, StaticSubnetMask.RemoteState) != 0 ||
                IPAddressExtensions.Compare(gateway, StaticGateway.RemoteState) != 0)
            {
                setAddressingMode(Common.KAESOP.AddressingMode.Static, address, subnet, gateway);
            }
        }
        /// <summary>
        /// Unlike InvokeCommandAndUpdateCounter, this bumps the counter before invoking and
        /// whatever the result is. It sends SetNetworkConfig rather than SetParameters.
        /// </summary>
        private void setAddressingMode(AddressingMode mode, IPAddress address, IPAddress subnet, IPAddress gateway)
        {
            UpdateModificationCounter();
            Amplifier.InvokeCommand(
                new SetNetworkConfig(GetParametersCollection(address, subnet, gateway, null, mode, null, null, null, null,
                    null)), m_InvokeDelay, RESET_DEADLINE);
        }
        /// <summary>
        /// Clearing both values lets the next status through CheckCanModify, and
        /// SetModificationsCounter then adopts the device's counter whatever it is.
        /// </summary>
        internal void _AllowRemoteStatesRefresh()
        {
            SetModificationsCounter(null);
            SetCRC(null);
        }
        /// <summary>
        /// Invalidates all seventeen components listed in GetComponents and then has every port and
        /// stream do the same on its own state.
        /// </summary>
        internal void _OnLinkDown()
        {
            AddressingMode.InvalidateRemoteState();
            AES3Decoder1.InvalidateRemoteState();
            AES3Decoder2.InvalidateRemoteState();
            AES3Gain.InvalidateRemoteState();
            ChannelSource.InvalidateRemoteState();
            DAC.InvalidateRemoteState();
            NetworkGateway.InvalidateRemoteState();
            InputRouting.InvalidateRemoteState();
            IPAddress.InvalidateRemoteState();
            MacAddress.InvalidateRemoteState();
            StaticGateway.InvalidateRemoteState();
            StaticIPAddress.InvalidateRemoteState();
            StaticSubnetMask.InvalidateRemoteState();
            SubnetMask.InvalidateRemoteState();
            SwitchBehaviour.InvalidateRemoteState();
            WDTResetCounter.InvalidateRemoteState();
            AES3NoLinkBehaviour.InvalidateRemoteState();

            foreach (var port in m_Ports)
            {
                port._OnLinkDown();
            }
            foreach (var stream in m_Streams)
            {
                stream._OnLinkDown();
            }
        }
        /// <summary>
        /// Convenience overload with the board's 200 ms delay and RESET_DEADLINE.
        /// </summary>
        public DelayedInvokeResult InvokeCommandAndUpdateCounter(Command command)
        {
            return InvokeCommandAndUpdateCounter(command, m_InvokeDelay, RESET_DEADLINE);
        }
        public DelayedInvokeResult InvokeCommandAndUpdateCounter(Command command, TimeSpan delay, bool resetDeadline)
        {
            var result = Amplifier.InvokeCommand(command, delay, resetDeadline);
            // The counter is bumped for both Changed and Sent results, so a command queued behind
            // the delay still counts as a local change; any other result leaves the counter alone.
            switch (result)
            {
                case DelayedInvokeResult.Changed:
                case DelayedInvokeResult.Sent:
                    {
                        UpdateModificationCounter();
                        break;
                    }
            }
            return result;
        }
        /// <summary>
        /// Always yields exactly one SetParameters carrying the current editable gain, switch
        /// behaviour, input routing and channel source. The no-link behaviour is added only when
        /// the firmware supports it, and the network fields stay null.
        /// </summary>
        internal IEnumerable<Command> _GetRealignSubCommands()
        {
            if (SupportsIfNoLinkBehaviour)
            {
                yield return new SetParameters(
                    GetParametersCollection(null, null, null, AES3Gain.EditableState, null,
                        SwitchBehaviour.EditableState, InputRouting.EditableState, ChannelSource.EditableState,
                        null, AES3NoLinkBehaviour.EditableState));
            }
            else
            {
                yield return new SetParameters(
                    GetParametersCollection(null, null, null, AES3Gain.EditableState, null,
                        SwitchBehaviour.EditableState, InputRouting.EditableState, ChannelSource.EditableState,
                        null, null));
            }
        }
        /// <summary>
        /// Finalizer passes false to Dispose, the conventional signal that only unmanaged cleanup
        /// may run.
        /// </summary>
        ~Kaesop()
        {
            Dispose(false);
        }
        /// <summary>
        /// The amplifier's status carries one modification counter a board, keyed by the board id
        /// (<see cref="KSeries.StatusCounters"/>). As for the
        /// amplifier itself, the board takes the status only when its own edits are not ahead of
        /// the device's counter, and then adopts that counter.
        /// </summary>
        internal bool _UpdateStatusOperationHandler(DalroVio.Audio.Common.Operations.UpdateStatus operation)
        {
            var status = operation.Status as AdvancedAudioDeviceStatus;
            ushort counter;
            // When the status is not an AdvancedAudioDeviceStatus or lacks the KAESOP counter key,
            // deviceCounter is null. CheckCanModify then returns true and SetModificationsCounter
            // clears the local counter.
            ushort? deviceCounter = status != null && status.Counters.TryGetValue((byte)StatusCounters.KAESOPModificationsCounter, out counter) ? counter : null;
            if (!CheckCanModify(deviceCounter))
            {
                return false;
            }
            SetModificationsCounter(deviceCounter);
            return true;
        }

        private bool CheckCanModify(ushort? counter)
        {
            lock (m_ModificationsSyncRoot)
            {
                // Refuses only when both counters exist and WraparoundCompareTo puts the local one
                // ahead. With a local 7 and a device 5 the status is refused and the handler
                // returns false; with a local 5 and a device 7 it is accepted.
                return !m_ModificationsCounter.HasValue || !counter.HasValue ||
                       !(m_ModificationsCounter.Value.WraparoundCompareTo(counter.Value) > 0);
            }
        }
        private ushort? GetModificationsCounter()
        {
            lock (m_ModificationsSyncRoot)
            {
                return m_ModificationsCounter;
            }
        }
        private void SetModificationsCounter(ushort? counter)
        {
            lock (m_ModificationsSyncRoot)
            {
                // Adopts a null counter, any counter while none is held, or one that
                // WraparoundCompareTo places after the local value. A local 7 with an incoming 5
                // keeps 7, and an incoming 9 replaces it.
                if (m_ModificationsCounter == null || counter == null ||
                    m_ModificationsCounter.Value.WraparoundCompareTo(counter.Value) < 0)
                {
                    m_ModificationsCounter = counter;
                }
            }
        }
        private void UpdateModificationCounter()
        {
            lock (m_ModificationsSyncRoot)
            {
                // A null counter stays null, so local edits advance nothing until a device counter
                // has been adopted.
                if (m_ModificationsCounter.HasValue)
                {
                    m_ModificationsCounter = m_ModificationsCounter.Value.WraparoundIncrement();
                }
            }
        }
        /// <summary>
        /// Reads under the CRC lock; paired with SetCRC, which only _AllowRemoteStatesRefresh calls
        /// with null.
        /// </summary>
        private ushort? GetCRC()
        {
            lock (m_CRCSyncRoot)
            {
                return m_CRC;
            }
        }
        private void SetCRC(ushort? crc)
        {
            lock (m_CRCSyncRoot)
            {
                m_CRC = crc;
            }
        }

        /// <summary>
        /// Writes the read-back values, then forwards the operation to the children. Unlike
        /// _UpdateStatusOperationHandler, it makes no counter check.
        /// </summary>
        internal bool _UpdateKAESOPStatusOperationHandler(UpdateStatus operation)
        {
            var status = operation.Status;

            // Simple values

            AES3Decoder1.UpdateRemoteState(status.AES3Decoder1);
            AES3Decoder2.UpdateRemoteState(status.AES3Decoder2);
            DAC.UpdateRemoteState(status.DAC);
            IPAddress.UpdateRemoteState(status.IPAddress);
            SubnetMask.UpdateRemoteState(status.SubnetMask);
            NetworkGateway.UpdateRemoteState(status.Gateway);
            MacAddress.UpdateRemoteState(status.MacAddress);

            // Children

            var handled = false;

            // The streams are forwarded the operation only when the status carries exactly one
            // entry for each of them. With three streams and two entries, none are updated and
            // handled stays false.
            if (m_Streams.Length == status.AES3StreamStatuses.Count)
            {
                // Aggregate with | rather than ||, so every child's handler runs even after one
                // has returned true.
                handled = m_Streams.Aggregate(false, (current, t) => current | t._UpdateKAESOPStatusOperationHandler(operation));
            }
            if (m_Ports.Length == status.PortStatuses.Count)
            {
                // The port result starts from the stream result, so the method returns true if any
                // child in either group handled the status.
                handled = m_Ports.Aggregate(handled, (current, t) => current | t._UpdateKAESOPStatusOperationHandler(operation));
            }

            // Done

            return handled;
        }
        internal bool _UpdateBoardParametersOperationHandler(UpdateParameters operation)
        {
            // Optional fields are applied only when present, so a partial UpdateParameters leaves
            // the other settings unchanged.
            if (operation.Parameters.AddressingMode.HasValue)
            {
                AddressingMode.UpdateRemoteState(operation.Parameters.AddressingMode.Value);
            }
            if (operation.Parameters.AES3Gain.HasValue)
            {

                AES3Gain.UpdateRemoteState(operation.Parameters.AES3Gain.Value);
            }
            if (operation.Parameters.ChannelSource.HasValue)
            {
                ChannelSource.UpdateRemoteState(operation.Parameters.ChannelSource.Value);
            }
            if (operation.Parameters.InputRouting.HasValue)
            {
                InputRouting.UpdateRemoteState(operation.Parameters.InputRouting.Value);
            }

            // The three static address fields are applied unconditionally, so a null in the
            // operation is written into remote state as null.
            StaticGateway.UpdateRemoteState(operation.Parameters.StaticGateway);
            StaticIPAddress.UpdateRemoteState(operation.Parameters.StaticIpAddress);
            StaticSubnetMask.UpdateRemoteState(operation.Parameters.StaticSubnetMask);
            if (operation.Parameters.SwitchBehaviour.HasValue)
            {
                SwitchBehaviour.UpdateRemoteState(operation.Parameters.SwitchBehaviour.Value);
            }
            if (operation.Parameters.WDTResetCounter.HasValue)
            {
                WDTResetCounter.UpdateRemoteState(operation.Parameters.WDTResetCounter.Value);
            }

            if (operation.Parameters.IfNoLink.HasValue)
            {
                AES3NoLinkBehaviour.UpdateRemoteState(operation.Parameters.IfNoLink.Value);
            }

            // Returns true even when the operation carries no field.
            return true;
        }
        #endregion

        /// <summary>
        /// The same seventeen components that _OnLinkDown invalidates, yielded in a fixed order.
        /// </summary>
        protected override IEnumerable<IComponent> GetComponents()
        {
            yield return AddressingMode;
            yield return AES3Decoder1;
            yield return AES3Decoder2;
            yield return AES3Gain;
            yield return ChannelSource;
            yield return DAC;
            yield return IPAddress;
            yield return NetworkGateway;
            yield return SubnetMask;
            yield return MacAddress;
            yield return InputRouting;
            yield return StaticGateway;
            yield return StaticIPAddress;
            yield return StaticSubnetMask;
            yield return SwitchBehaviour;
            yield return WDTResetCounter;
            yield return AES3NoLinkBehaviour;
        }

        /// <summary>
        /// Ports first (rear 1, rear 2, front 1, front 2), then streams (rear, 1, 2).
        /// </summary>
        protected override IEnumerable<IComponentContainer> GetChildren()
        {
            foreach (var port in m_Ports)
            {
                yield return port;
            }
            foreach (var stream in m_Streams)
            {
                yield return stream;
            }
        }

        /// <summary>
        /// The parent is the KAmplifier set in _Initialize, so this returns null before
        /// initialization.
        /// </summary>
        protected override IComponentContainer GetParent()
        {
            return Amplifier;
        }

        protected override string GetContainerName()
        {
            return "KAESOP";
        }

        protected override string GetContainerDescription()
        {
            return "The KAESOP ethernet board";
        }
        /// <summary>
        /// With no arguments it requests DHCP with null addresses. Unlike SetAutoAddressingMode and
        /// SetStaticAddressingMode, it never compares against current state, so each call sends a
        /// command and bumps the counter.
        /// </summary>
        public void SetIPConfiguration(NetworkRouting networkMode = NetworkRouting.DHCP, IPAddress ip = null, IPAddress subnet = null,
            IPAddress gateway = null)
        {
            setAddressingMode(networkMode.ToAddressingMode(), ip, subnet, gateway);
        }
    }

}
