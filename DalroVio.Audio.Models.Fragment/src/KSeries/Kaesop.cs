/*
 * Models the ethernet and AES3 board owned by a KAmplifier. It exposes the board's settings and
 * readings as remote components and owns three AES3 stream children and four RJ45 port children.
 * _Initialize must be called once with the parent: it builds every component from the amplifier's
 * model, creates the children and watches the firmware version. Writable settings send
 * SetParameters commands through the amplifier's delayed invoke, each command carrying only the
 * changed field. Incoming UpdateStatus and UpdateParameters operations fill the remote states, and
 * a link loss clears them. Network changes go through setAddressingMode, which sends
 * synchronously, relinks the amplifier and then checks the result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Commands.KAESOP;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.KAESOP;
using DalroVio.Audio.Common.KDSP;
using DalroVio.Audio.Common.Operations.KAESOP;
using DalroVio.Audio.Common.Utilities;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Entities.Helpers;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.BaseImplementations;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Extensions;
using DalroVio.Extensions;
using DalroVio.Network;
using DalroVio.Network.Abstraction;
using DalroVio.Network.Extensions;

namespace DalroVio.Audio.Models.KSeries
{
	/// <summary>
	/// The KAESOP ethernet board
	/// </summary>
	public sealed class Kaesop : FeatureableComponentContainer
	{
		#region private variables
		#region private constant variables

		/// <summary>
		/// Passed as resetDeadline by the one-argument InvokeCommandAndUpdateCounter overload, so
		/// every setting write from the component setters uses this value.
		/// </summary>
		private const bool RESET_DEADLINE = false;
		/// <summary>
		/// Sizes m_Streams; the AES3Stream properties read indexes 0 to 2, so this count and those
		/// properties must change together.
		/// </summary>
		private const int AES3_STREAMS_COUNT = 3;
		/// <summary>
		/// Sizes m_Ports; the port properties read indexes 0 to 3 (rear 1, rear 2, front 1, front
		/// 2), so this count and those properties must change together.
		/// </summary>
		private const int RJ45_PORTS_COUNT = 4;

		/// <summary>
		/// Delay handed to Amplifier.InvokeCommand for setting writes made through the one-argument
		/// overload.
		/// </summary>
		private static readonly TimeSpan m_InvokeDelay = TimeSpan.FromMilliseconds(200);
		#endregion

		/// <summary>
		/// Guarded by m_CRCSyncRoot; _AllowRemoteStatesRefresh resets it to null.
		/// </summary>
		private ushort? m_CRC;
		private readonly object m_CRCSyncRoot = new object();
		private DateTime m_LastRefresh;
		/// <summary>
		/// Null means no counter is held. Guarded by m_ModificationsSyncRoot and kept apart from
		/// the CRC lock.
		/// </summary>
		private ushort? m_ModificationsCounter;
		private readonly object m_ModificationsSyncRoot = new object();
		/// <summary>
		/// Created in InitializeChildren, so the port properties throw NullReferenceException until
		/// _Initialize has run.
		/// </summary>
		private RJ45Port[] m_Ports;
		private AES3Stream[] m_Streams;
		#endregion

		#region [Internal]
		/// <summary>
		/// Only the constructor runs here; the board has no components or children until
		/// _Initialize is called.
		/// </summary>
		internal Kaesop() { }

		private static TimeSpan? GetMaximumRefreshDelay()
		{
			return null;
		}

		/// <summary>
		/// Each argument maps to one field of the collection, and callers pass null for every field
		/// they are not changing. For example, the AES3Gain setter passes only gain, so the
		/// SetParameters it builds carries a single setting.
		/// </summary>
		private static KAESOPParametersCollection GetParametersCollection(IPAddress address, IPAddress subnet, IPAddress gateway, double? gain,
			AddressingMode? addressing, SwitchBehaviour? behaviour, AES3InputRouting? input, AES3ChannelSource? channelSource, int? wdtReset,
			AES3NoLinkBehaviour? ifNoLink)
		{
			return new KAESOPParametersCollection
			{
				StaticIpAddress = address, StaticSubnetMask = subnet, StaticGateway = gateway, AES3Gain = gain, AddressingMode = addressing,
				SwitchBehaviour = behaviour, InputRouting = input, ChannelSource = channelSource, WDTResetCounter = wdtReset, IfNoLink = ifNoLink
			};
		}
		#endregion

		#region public environment
		#region properties
		/// <summary>
		/// The <see cref="KAmplifier">Amplifier</see> that owns this <see cref="Kaesop"/> board
		/// </summary>
		public KAmplifier Amplifier { get; private set; }

		/// <summary>
		/// The <see cref="RemoteComponent{T}">RemoteComponent</see> for the static Ipv4 address of the amplifier
		/// </summary>
		public RemoteComponent<IPAddress> StaticIPAddress { get; private set; }

		/// <summary>
		/// The <see cref="RemoteComponent{T}">RemoteComponent</see> for the static subnet mask of the amplifier
		/// </summary>
		public RemoteComponent<IPAddress> StaticSubnetMask { get; private set; }

		/// <summary>
		/// The <see cref="RemoteComponent{T}">RemoteComponent</see> for the static gateway of the amplifier
		/// </summary>
		public RemoteComponent<IPAddress> StaticGateway { get; private set; }

		/// <summary>
		/// The <see cref="RemoteableComponent{T}">RemoteableComponent</see> for the AES3 input gain in dB
		/// </summary>
		public RemoteableComponent.WithCommand<double> AES3Gain { get; private set; }

		/// <summary>
		/// The <see cref="RemoteComponent{T}">RemoteComponent</see> for the ethernet addressing mode for the amplifier
		/// </summary>
		public RemoteComponent<AddressingMode> AddressingMode { get; private set; }

		/// <summary>
		/// The <see cref="RemoteableComponent{T}">RemoteableComponent</see> for the switch behaviour when switching on / switching off
		/// </summary>
		public RemoteableComponent.WithCommand<SwitchBehaviour> SwitchBehaviour { get; private set; }

		/// <summary>
		/// The <see cref="RemoteableComponent{T}">RemoteableComponent</see> for the AES3 input routing
		/// </summary>
		public RemoteableComponent.WithCommand<AES3InputRouting> InputRouting { get; private set; }

		/// <summary>
		/// The <see cref="RemoteableComponent{T}">RemoteableComponent</see> for the AES3 input channel source
		/// </summary>
		public RemoteableComponent.WithCommand<AES3ChannelSource> ChannelSource { get; private set; }

		/// <summary>
		/// The <see cref="RemoteComponent{T}">RemoteComponent</see> for the AES3 input decoder 1
		/// </summary>
		public RemoteComponent<AES3DecoderType> AES3Decoder1 { get; private set; }

		/// <summary>
		/// The <see cref="RemoteComponent{T}">RemoteComponent</see> for the AES3 input decoder 2
		/// </summary>
		public RemoteComponent<AES3DecoderType> AES3Decoder2 { get; private set; }

		/// <summary>
		/// The <see cref="RemoteComponent{T}">RemoteComponent</see> for the DAC type
		/// </summary>
		public RemoteComponent<DACType> DAC { get; private set; }

		/// <summary>
		/// The <see cref="RemoteComponent{T}">RemoteComponent</see> for the board Ipv4 address
		/// </summary>
		public RemoteComponent<IPAddress> IPAddress { get; private set; }

		/// <summary>
		/// The <see cref="RemoteComponent{T}">RemoteComponent</see> for the board subnet mask 
		/// </summary>
		public RemoteComponent<IPAddress> SubnetMask { get; private set; }

		/// <summary>
		/// The <see cref="RemoteComponent{T}">RemoteComponent</see> for the board gateway
		/// </summary>
		public RemoteComponent<IPAddress> NetworkGateway { get; private set; }

		/// <summary>
		/// The <see cref="RemoteComponent{T}">RemoteComponent</see> for the board MAC address 
		/// </summary>
		public RemoteComponent<PhysicalAddress> MacAddress { get; private set; }

		/// <summary>
		/// The <see cref="RemoteComponent{T}">RemoteComponent</see> for the watch dog timer reset counter
		/// </summary>
		public RemoteComponent<int> WDTResetCounter { get; private set; }

		/// <summary>
		/// The first RJ45 port on the rear
		/// </summary>
		public RJ45Port RearPort1 => m_Ports[0];

		/// <summary>
		/// The second RJ45 port on the rear
		/// </summary>
		public RJ45Port RearPort2 => m_Ports[1];

		/// <summary>
		/// The first RJ45 port on the front
		/// </summary>
		public RJ45Port FrontPort1 => m_Ports[2];

		/// <summary>
		/// The second RJ45 port on the front
		/// </summary>
		public RJ45Port FrontPort2 => m_Ports[3];

		/// <summary>
		/// The AES3 stream for 7.1 safety audio on the rear
		/// </summary>
		public AES3Stream AES3StreamRear => m_Streams[0];

		/// <summary>
		/// The AES3 stream for speaker management on the front 1
		/// </summary>
		public AES3Stream AES3Stream1 => m_Streams[1];

		/// <summary>
		/// The AES3 stream for speaker management on the front 2
		/// </summary>
		public AES3Stream AES3Stream2 => m_Streams[2];

		/// <summary>
		/// The <see cref="RemoteableComponent{T}">RemoteableComponent</see> for KSeries AES3 input behaviour when no link is valid
		/// </summary>
		public RemoteableComponent.WithCommand<AES3NoLinkBehaviour> AES3NoLinkBehaviour { get; private set; }

		/// <summary>
		/// Flag indicating whether this device supports <see cref="AES3NoLinkBehaviour"/>
		/// </summary>
		public bool SupportsIfNoLinkBehaviour
		{
			get
			{
				// Reports support when the firmware version is still unknown (null or Empty) as
				// well as when it reaches the threshold. An amplifier whose version has not been
				// read yet is therefore treated as supporting the no-link behaviour.
				return Amplifier.FirmwareVersion == null || Amplifier.FirmwareVersion == FirmwareVersion.Empty ||
					   Amplifier.FirmwareVersion.Version >= KAmplifier.SupportsAES3NoLinkKBehaviourKAESOPFirmwareVersion;
			}
		}
		#endregion
		#endregion

		#region Private Environment

		#region methods

		internal void _Initialize(KAmplifier parent)
		{
			// Amplifier doubles as the initialized flag, so a second call throws before any
			// component is rebuilt.
			if (Amplifier != null) throw new InvalidOperationException("The channel is already initialized!");

			// Assigned first because the component setters, IsNotInitializing and
			// SupportsIfNoLinkBehaviour all read Amplifier.
			Amplifier = parent;
			m_LastRefresh = DateTime.MinValue;
			InitializeComponents();
			InitializeChildren();

			// SupportsIfNoLinkBehaviour is computed from the firmware version and has no backing
			// field, so its change must be raised by hand whenever the amplifier reports a new
			// version.
			Amplifier.PropertyChanged += OnAmplifierPropertyChanged;
		}

		private void OnAmplifierPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName.Equals(nameof(KAmplifier.FirmwareVersion)))
			{
				OnPropertyChanged(nameof(SupportsIfNoLinkBehaviour));
			}
		}

		private void InitializeComponents()
		{
			// Cast without a check: it throws InvalidCastException if the amplifier's model does
			// not implement IComponentAwareEntityModel.
			var model = (IComponentAwareEntityModel)Amplifier.Model;
			AddressingMode = new RemoteComponent<AddressingMode>(this,
				model.GetStateDetails<EnumerableStateDetails<AddressingMode>>(AddressingModeStateDescriptor.Instance));
			// Both decoders are built from the same AES3DecoderTypeStateDescriptor; only the
			// status fields they are updated from tell them apart.
			AES3Decoder1 = new RemoteComponent<AES3DecoderType>(this,
				model.GetStateDetails<EnumerableStateDetails<AES3DecoderType>>(AES3DecoderTypeStateDescriptor.Instance));
			AES3Decoder2 = new RemoteComponent<AES3DecoderType>(this,
				model.GetStateDetails<EnumerableStateDetails<AES3DecoderType>>(AES3DecoderTypeStateDescriptor.Instance));
			// The lambda runs when a value is to be sent. It wraps the single new value in
			// SetParameters and goes through InvokeCommandAndUpdateCounter, so the delay and the
			// counter bump apply to the write.
			AES3Gain = new RemoteableComponent.WithCommand<double>(this, model.GetStateDetails<NumericalChangeableStateDetails>(KaesopAES3GainStateDescriptor.Instance),
				value => InvokeCommandAndUpdateCounter(new SetParameters(GetParametersCollection(null, null, null, value, null, null, null, null, null, null))));
			ChannelSource = new RemoteableComponent.WithCommand<AES3ChannelSource>(this, model.GetStateDetails<EnumerableStateDetails<AES3ChannelSource>>(AES3ChannelSourceStateDescriptor.Instance),
				value => InvokeCommandAndUpdateCounter(new SetParameters(GetParametersCollection(null, null, null, null, null, null, null, value, null, null))));
			DAC = new RemoteComponent<DACType>(this, model.GetStateDetails<EnumerableStateDetails<DACType>>(DACTypeStateDescriptor.Instance));
			IPAddress = new RemoteComponent<IPAddress>(this,
				model.GetStateDetails<IPAddressStateDetails>(CurrentIPAddressStateDescriptor.Instance));
			NetworkGateway = new RemoteComponent<IPAddress>(this,
				model.GetStateDetails<IPAddressStateDetails>(CurrentGatewayStateDescriptor.Instance));
			SubnetMask = new RemoteComponent<IPAddress>(this,
				model.GetStateDetails<IPAddressStateDetails>(CurrentSubnetMaskStateDescriptor.Instance));
			MacAddress = new RemoteComponent<PhysicalAddress>(this,
				model.GetStateDetails<MACAddressStateDetails>(CurrentMACAddressStateDescriptor.Instance));
			InputRouting = new RemoteableComponent.WithCommand<AES3InputRouting>(this, model.GetStateDetails<EnumerableStateDetails<AES3InputRouting>>(AES3RoutingStateDescriptor.Instance),
				value => InvokeCommandAndUpdateCounter(new SetParameters(GetParametersCollection(null, null, null, null, null, null, value, null, null, null))));
			StaticGateway = new RemoteComponent<IPAddress>(this,
				model.GetStateDetails<IPAddressStateDetails>(StaticGatewayStateDescriptor.Instance));
			StaticIPAddress = new RemoteComponent<IPAddress>(this,
				model.GetStateDetails<IPAddressStateDetails>(StaticIPAddressStateDescriptor.Instance));
			StaticSubnetMask = new RemoteComponent<IPAddress>(this,
				model.GetStateDetails<IPAddressStateDetails>(StaticSubnetMaskStateDescriptor.Instance));
			SwitchBehaviour = new RemoteableComponent.WithCommand<SwitchBehaviour>(this, model.GetStateDetails<EnumerableStateDetails<SwitchBehaviour>>(SwitchBehaviourStateDescriptor.Instance),
				value => InvokeCommandAndUpdateCounter(new SetParameters(GetParametersCollection(null, null, null, null, null, value, null, null, null, null))));
			WDTResetCounter = new RemoteComponent<int>(this, model.GetStateDetails<DiscreteStateDetails>(WDTResetCountStateDescriptor.Instance));
			// The write is skipped without error when the firmware does not support the setting.
			// This is the only component given IsNotInitializing and a display name at
			// construction.
			AES3NoLinkBehaviour = new RemoteableComponent.WithCommand<AES3NoLinkBehaviour>(this, model.GetStateDetails<EnumerableStateDetails<AES3NoLinkBehaviour>>(KaesopAES3NoLinkBehaviourStateDescriptor.Instance),
				value =>
				{
					if (SupportsIfNoLinkBehaviour)
						InvokeCommandAndUpdateCounter(
							new SetParameters(GetParametersCollection(null, null, null, null, null, null, null, null, null, value)));
				}, IsNotInitializing, "KAESOP AES3 no link behaviour");

			// IsNotInitializing is passed as the condition for each writable component, and it is
			// checked against the amplifier's state whenever the editable state changes.
			AES3Gain.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
			ChannelSource.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
			InputRouting.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
			SwitchBehaviour.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
			AES3NoLinkBehaviour.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
		}

		private bool IsNotInitializing()
		{
			// Read on every call rather than cached, so the answer follows the amplifier's current
			// initialization state.
			return !Amplifier.IsInitializing;
		}

		private void InitializeChildren()
		{
			// Each child gets its index, which must match the stream properties: 0 is the rear
			// stream, 1 and 2 are the front streams.
			m_Streams = new AES3Stream[AES3_STREAMS_COUNT];
			for (var i = 0; i < m_Streams.Length; i++)
			{
				m_Streams[i] = new AES3Stream();
				m_Streams[i]._Initialize(this, i);
			}
			// Port indexes follow the port properties: 0 and 1 are rear, 2 and 3 are front.
			m_Ports = new RJ45Port[RJ45_PORTS_COUNT];
			for (var i = 0; i < m_Ports.Length; i++)
			{
				m_Ports[i] = new RJ45Port();
				m_Ports[i]._Initialize(this, i);
			}
		}

		private ushort ComputeEditableStateCRC()
		{
			var address = StaticIPAddress.RemoteState;
			var subnet = StaticSubnetMask.RemoteState;
			var gateway = StaticGateway.RemoteState;
			double? gain = AES3Gain.EditableState;
			AddressingMode? addressing = AddressingMode.RemoteState;
			SwitchBehaviour? behaviour = SwitchBehaviour.EditableState;
			AES3InputRouting? input = InputRouting.EditableState;
			AES3ChannelSource? channelSource = ChannelSource.EditableState;
			var wdt = WDTResetCounter.RemoteState;
			var ifNoLink = SupportsIfNoLinkBehaviour ? AES3NoLinkBehaviour.EditableState : (AES3NoLinkBehaviour?)null;
			return GetParametersCollection(address, subnet, gateway, gain, addressing, behaviour, input, channelSource, wdt, ifNoLink).GetCRC();
		}

		private void RealignRemoteStateFromEditableState()
		{
			AES3Gain.UpdateRemoteState(AES3Gain.EditableState);
			SwitchBehaviour.UpdateRemoteState(SwitchBehaviour.EditableState);
			InputRouting.UpdateRemoteState(InputRouting.EditableState);
			ChannelSource.UpdateRemoteState(ChannelSource.EditableState);
			AES3NoLinkBehaviour.UpdateRemoteState(AES3NoLinkBehaviour.EditableState);
		}

		/// <summary>
		/// Sends nothing when the remote mode is already Auto. An invalidated (null) remote state
		/// differs from Auto, so after a link loss the command is sent. The success flag from
		/// setAddressingMode is discarded.
		/// </summary>
		public void SetAutoAddressingMode()
		{
			if (AddressingMode.RemoteState != DalroVio.Audio.Common.KAESOP.AddressingMode.Auto)
			{
				setAddressingMode(DalroVio.Audio.Common.KAESOP.AddressingMode.Auto, null, null, null);
			}
		}

		/// <summary>
		/// Sends only when the remote mode is not Static or any of the three addresses differs from
		/// the stored static values. A repeat call with identical settings is a no-op.
		/// </summary>
		public void SetStaticAddressingMode(IPAddress address, IPAddress subnet, IPAddress gateway)
		{
			if (AddressingMode.RemoteState != DalroVio.Audio.Common.KAESOP.AddressingMode.Static ||
				address.Compare(StaticIPAddress.RemoteState) != 0 ||
				subnet.Compare(StaticSubnetMask.RemoteState) != 0 ||
				gateway.Compare(StaticGateway.RemoteState) != 0)
			{
				setAddressingMode(DalroVio.Audio.Common.KAESOP.AddressingMode.Static, address, subnet, gateway);
			}
		}


		/// <summary>
		/// Runs inside EntityNetworkHelper.ApplyNetwork and returns that helper's result. The body
		/// bumps the counter, sends SetNetworkConfig with only the mode and the three addresses,
		/// logs the outcome, relinks the amplifier, then waits for initialization and validates.
		/// </summary>
		private bool setAddressingMode(AddressingMode addressingMode, IPAddress address, IPAddress subnet, IPAddress gateway)
		{
			var rootEntity = Amplifier;
			return EntityNetworkHelper.ApplyNetwork(rootEntity, () =>
			{
				LogManager.WriteTrace($"{rootEntity.GetLogInfos()} NETWORK APPLY: Sending network set command");
				// Bumped before sending so the counter already reflects the change when the board
				// answers.
				UpdateModificationCounter();

				rootEntity.InvokeCommandSynchronous(
					new SetNetworkConfig(
						GetParametersCollection(address, subnet, gateway, null, addressingMode, null, null, null, null, null)), out var operation);

				// A reject or missing report only changes the log text; the method still relinks
				// and validates, so the final check decides success.
				LogManager.WriteTrace(operation.HasReportRejectOrNull(out var reason)
					? $"{rootEntity.GetLogInfos()} NETWORK APPLY: Network set failed with reason '{reason}', checking params anyway"
					: $"{rootEntity.GetLogInfos()} NETWORK APPLY: Network set success");

				// The board may now be reachable at a different address, so the link is rebuilt
				// before waiting for fresh states.
				EntityRelinkHelper.RelinkEntity(rootEntity);

				// Because && binds tighter than ||, the three address checks form one group that
				// applies only for Static. For Auto, success needs just the mode to match. For
				// Static, the current IPAddress, SubnetMask and NetworkGateway are compared, not
				// the Static* components.
				return EntityNetworkHelper.WaitInitAndValidateNetworkSettings(rootEntity,
					() => AddressingMode.RemoteState == addressingMode &&
						  (addressingMode != DalroVio.Audio.Common.KAESOP.AddressingMode.Static || Equals(IPAddress.RemoteState, address) &&
																		 Equals(SubnetMask.RemoteState, subnet) &&
																		 Equals(NetworkGateway.RemoteState, gateway)));
			});
		}

		internal void _AllowRemoteStatesRefresh()
		{
			// Passing null always takes effect in SetModificationsCounter, because a null argument
			// satisfies its replace condition.
			SetModificationsCounter(null);
			SetCRC(null);
		}

		internal void _OnLinkDown()
		{
			// Invalidates the same seventeen components that GetComponents yields, then every
			// child, so a new component has to be added to both lists.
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
				port._OnLinkDown();
			foreach (var stream in m_Streams)
				stream._OnLinkDown();
		}

		/// <summary>
		/// Uses the 200 ms delay and RESET_DEADLINE; the component setters all go through this
		/// overload.
		/// </summary>
		public DelayedInvokeResult InvokeCommandAndUpdateCounter(Command command)
		{
			return InvokeCommandAndUpdateCounter(command, m_InvokeDelay, RESET_DEADLINE);
		}

		public DelayedInvokeResult InvokeCommandAndUpdateCounter(Command command, TimeSpan delay, bool resetDeadline)
		{
			var invokeResult = Amplifier.InvokeCommand(command, delay, resetDeadline);
			// The counter moves only when the command was sent or queued for sending; any other
			// result leaves it unchanged.
			if (invokeResult == DelayedInvokeResult.Sent || invokeResult == DelayedInvokeResult.SnoozedForSend)
			{
				UpdateModificationCounter();
			}
			return invokeResult;
		}

		internal IEnumerable<DalroVio.Entities.Command> _GetRealignSubCommands()
		{
			// Yields exactly one SetParameters holding the four editable settings. The no-link
			// field is filled only when the firmware supports it, and the network and WDT fields
			// stay null.
			if (SupportsIfNoLinkBehaviour)
				yield return new SetParameters(
					GetParametersCollection(null, null, null, AES3Gain.EditableState, null, SwitchBehaviour.EditableState, InputRouting.EditableState, ChannelSource.EditableState,
						null, AES3NoLinkBehaviour.EditableState));
			else
				yield return new SetParameters(
					GetParametersCollection(null, null, null, AES3Gain.EditableState, null, SwitchBehaviour.EditableState, InputRouting.EditableState, ChannelSource.EditableState,
						null, null));
		}
		#endregion

		#region CRC and counter

		private bool CheckCanModify(ushort? counter)
		{
			lock (m_ModificationsSyncRoot)
				return !m_ModificationsCounter.HasValue || !counter.HasValue ||
					   m_ModificationsCounter.Value.WraparoundCompareTo(counter.Value) <= 0;
		}

		private ushort? GetModificationsCounter()
		{
			lock (m_ModificationsSyncRoot)
				return m_ModificationsCounter;
		}

		/// <summary>
		/// Replaces the stored value when either side is null or when the stored value compares
		/// lower under WraparoundCompareTo. A non-null counter therefore never moves back to an
		/// older value, but null can clear it at any time.
		/// </summary>
		private void SetModificationsCounter(ushort? counter)
		{
			lock (m_ModificationsSyncRoot)
				if (!m_ModificationsCounter.HasValue || !counter.HasValue ||
					m_ModificationsCounter.Value.WraparoundCompareTo(counter.Value) < 0)
					m_ModificationsCounter = counter;
		}

		/// <summary>
		/// Increments under WraparoundIncrement only when a value is held; a null counter stays
		/// null, so a bump has no effect until a value is set.
		/// </summary>
		private void UpdateModificationCounter()
		{
			lock (m_ModificationsSyncRoot)
				if (m_ModificationsCounter.HasValue)
					m_ModificationsCounter = m_ModificationsCounter.Value.WraparoundIncrement();
		}

		private ushort? GetCRC()
		{
			lock (m_CRCSyncRoot)
				return m_CRC;
		}

		/// <summary>
		/// Written under the lock; here it is only called with null, from
		/// _AllowRemoteStatesRefresh.
		/// </summary>
		private void SetCRC(ushort? crc)
		{
			lock (m_CRCSyncRoot)
				m_CRC = crc;
		}
		#endregion

		#region command handlers

		/// <summary>
		/// The seven board readings are applied on every call. The children are updated only when
		/// the status list length matches the child count, so a mismatched status skips them
		/// entirely. Single | keeps every child handler running after one reports a change. The
		/// result reflects only the children.
		/// </summary>
		internal bool _UpdateKAESOPStatusOperationHandler(UpdateStatus operation)
		{
			var status = operation.Status;
			AES3Decoder1.UpdateRemoteState(status.AES3Decoder1);
			AES3Decoder2.UpdateRemoteState(status.AES3Decoder2);
			DAC.UpdateRemoteState(status.DAC);
			IPAddress.UpdateRemoteState(status.IPAddress);
			SubnetMask.UpdateRemoteState(status.SubnetMask);
			NetworkGateway.UpdateRemoteState(status.Gateway);
			MacAddress.UpdateRemoteState(status.MacAddress);

			var modified = false;
			if (m_Streams.Length == status.AES3StreamStatuses.Count)
				modified = m_Streams.Aggregate(false, (current, stream) => current | stream._UpdateKAESOPStatusOperationHandler(operation));
			if (m_Ports.Length == status.PortStatuses.Count)
				modified = m_Ports.Aggregate(modified, (current, port) => current | port._UpdateKAESOPStatusOperationHandler(operation));
			return modified;
		}

		/// <summary>
		/// Nullable settings are applied only when present, so a partial update leaves the other
		/// remote states untouched. The method always returns true.
		/// </summary>
		internal bool _UpdateBoardParametersOperationHandler(UpdateParameters operation)
		{
			if (operation.Parameters.AddressingMode.HasValue)
				AddressingMode.UpdateRemoteState(operation.Parameters.AddressingMode.Value);
			if (operation.Parameters.AES3Gain.HasValue)
				AES3Gain.UpdateRemoteState(operation.Parameters.AES3Gain.Value);
			if (operation.Parameters.ChannelSource.HasValue)
				ChannelSource.UpdateRemoteState(operation.Parameters.ChannelSource.Value);
			if (operation.Parameters.InputRouting.HasValue)
				InputRouting.UpdateRemoteState(operation.Parameters.InputRouting.Value);
			// Applied without a HasValue check, so a null static address in the operation is
			// written as the remote state.
			StaticGateway.UpdateRemoteState(operation.Parameters.StaticGateway);
			StaticIPAddress.UpdateRemoteState(operation.Parameters.StaticIpAddress);
			StaticSubnetMask.UpdateRemoteState(operation.Parameters.StaticSubnetMask);
			if (operation.Parameters.SwitchBehaviour.HasValue)
				SwitchBehaviour.UpdateRemoteState(operation.Parameters.SwitchBehaviour.Value);
			if (operation.Parameters.WDTResetCounter.HasValue)
				WDTResetCounter.UpdateRemoteState(operation.Parameters.WDTResetCounter.Value);
			if (operation.Parameters.IfNoLink.HasValue)
				AES3NoLinkBehaviour.UpdateRemoteState(operation.Parameters.IfNoLink.Value);
			return true;
		}
		#endregion

		#region Overrides

		/// <inheritdoc />
		protected override IEnumerable<IComponent> GetComponents()
		{
			// Same seventeen components as _OnLinkDown invalidates; keep both lists in step.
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

		/// <inheritdoc />
		protected override IEnumerable<IComponentContainer> GetChildren()
		{
			// Ports are yielded before streams; each group is in index order.
			foreach (var port in m_Ports)
				yield return port;
			foreach (var stream in m_Streams)
				yield return stream;
		}

		/// <inheritdoc />
		protected override IComponentContainer GetParent()
		{
			return Amplifier;
		}

		/// <inheritdoc />
		protected override string GetContainerName()
		{
			return "KAESOP";
		}

		/// <inheritdoc />
		protected override string GetContainerDescription()
		{
			return "The KAESOP ethernet board";
		}

		/// <summary>
		/// The addressing configuration is mapped through ToAddressingMode. Unlike
		/// SetAutoAddressingMode and SetStaticAddressingMode, this method makes no comparison with
		/// the current state, so it always applies the settings and returns the validation result.
		/// </summary>
		public bool SetIPConfiguration(NetInterfaceSettings netInterfaceSettings)
		{
			var address = netInterfaceSettings.Ip;
			var subnet = netInterfaceSettings.SubnetMask;
			var gateway = netInterfaceSettings.Gateway;
			var addressingMode = netInterfaceSettings.AddressingConfiguration;
			return setAddressingMode(addressingMode.ToAddressingMode(), address, subnet, gateway);
		}
		#endregion
		#endregion
	}
}
