/*
 * Models one output channel of a KDSP amplifier module on top of the inherited K-series channel.
 * It adds DSP sub-containers, meters, a channel lock code and aux and global delays. Device
 * status, meter and channel-status operations flow in through the handler methods and update
 * remote states. User edits flow out as commands through the delegates built in
 * InitializeComponents. OnUpdateStatusOperation compares a device-reported CRC with the last one
 * stored, and with one computed from local edits, to choose between re-reading the channel,
 * realigning remote states locally, or doing nothing. When the channel joins an advanced group,
 * its input equalizer gain, delay and layers are merged with the group's equalizer and group
 * settings are written to the amplifier.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.KDSP;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Common.Operations.KDSP;
using DalroVio.Audio.Common.Groups;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.KDSPSeries.OutputEqualizer;
using DalroVio.Audio.Models.KSeries;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Components.Multi;
using DalroVio.Entities.Extensions;
using DalroVio.Entities.Grouping;
using DalroVio.Entities.Interfaces;
using DalroVio.Entities.Windows;
using DalroVio.FastSerialization;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DalroVio.Audio.Common.Grouping;
using DalroVio.Audio.Models.KDSPSeries.InputEqualizer;
using DalroVio.Audio.Models.InputEqualizer;
using DalroVio.Windows.Grouping;
using DalroVio.Audio.Common.Commands.CustomFilter;
using DalroVio.Audio.Common.Commands.GlobalDelay;
using DalroVio.Audio.Common.Commands.IEC60849;
using DalroVio.Extensions;
using DalroVio.Audio.Common.Commands.PresetLocking;
using DalroVio.Audio.Common.Commands.KDSP.Channel;
using DalroVio.Audio.Common.Commands.KDSP;
using DalroVio.Audio.Models.Components.Details;
using DalroVio.Globalization;
using IComponent = DalroVio.Entities.Components.IComponent;

using IProvideOverallMute = DalroVio.Audio.Common.Interfaces.IProvideOverallMute;
namespace DalroVio.Audio.Models.KDSPSeries
{
	/// <summary>
	/// Every method that casts Module or Module.Amplifier relies on the container sitting inside a
	/// KDSPModule of a KDSPAmplifier, which Initialize enforces for the module.
	/// </summary>
	public class KDSPChannel : KChannel, IProvideGain, IProvideGainReduction, IGroupOverview, IGroupable, IProvideOverallMute, IProvideOverallPolarity, IProvideOverallGain, IProvideOverallDelay, IProvideHeadroom
	{
		[Obsolete("AuxDelay is not used anymore")]
		public RemoteableComponent<double> AuxDelay
		{
			get
			{
				return m_AuxDelay;
			}
		}

		public bool IsChannelPresetLocked
		{
			get
			{
				// Reads the editable lock code's state, so it reflects local edits before the
				// device confirms them; OnChannelLockCodePropertyChanged raises the change
				// notification.
				return ChannelLockCode.IsLocked;
			}
		}

		private const bool RESET_DEADLINE = false;
		/// <summary>
		/// Last configuration CRC reported by the device for this channel, or null when none is
		/// known; null forces a full status read on the next status update.
		/// </summary>
		private readonly ThreadSafe<ushort?> m_CRC;
		/// <summary>
		/// Edits are sent as SetAuxDelay commands; the remote state is refreshed from channel
		/// status and realigned when CRCs match.
		/// </summary>
		private RemoteableComponent.WithCommand<double> m_AuxDelay;
		private bool m_InputEqActive;
		/// <summary>
		/// Time of the last status refresh; only compared against GetMaximumRefreshDelay, which
		/// returns null.
		/// </summary>
		private DateTime m_LastRefresh;
		/// <summary>
		/// Both gain trims are only stored from channel status or an import and echoed back into
		/// the preset parameters, so the CRC computed locally matches the device's.
		/// </summary>
		private double m_MaxGainTrim;
		private double m_MinGainTrim;
		/// <summary>
		/// Version of the channel parameters last received from the device;
		/// GetChannelPresetParameters uses 0 until one arrives.
		/// </summary>
		private ushort? m_ParametersVersion;
		private bool m_SignalPresenceActive;
		/// <summary>
		/// Delay passed to every command invocation made by this channel.
		/// </summary>
		private static readonly TimeSpan m_InvokeDelay = TimeSpan.FromMilliseconds(250);
		/// <summary>
		/// Mirrors FlexaHeadroom.RemoteState, copied by FlexaHeadroom_PropertyChanged.
		/// </summary>
		private double m_wayHeadroom;

		public bool ShowAlarmOnGroupOverview
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// The way is in alarm while the channel is protected (the alarm the K amplifiers raise a
		/// channel), and the description names the protection.
		/// </summary>
		public bool OverallWayAlarm
		{
			get
			{
				return Protection.RemoteState != ProtectionType.NoProtection;
			}
		}

		public string OverallWayAlarmDescription
		{
			get
			{
				return OverallWayAlarm ? Protection.RemoteState.ToString() : string.Empty;
			}
		}

		/// <summary>
		/// The output clips when its level reaches the level's maximum (the over-level rule of
		/// <see cref="KAmplifier.MeasureLedBehavior"/>).
		/// </summary>
		public bool ClippingActive
		{
			get
			{
				return OutputVoltageLevel.StateDetails is DiscreteStateDetails levelDetails && OutputVoltageLevel.RemoteState >= levelDetails.Maximum;
			}
		}

		public double WayGainReduction
		{
			get
			{
				return GainReduction.RemoteState;
			}
		}

		public double WayGainReductionMinimum
		{
			get
			{
				// Assumes the gain-reduction state details are RangedStateDetails<double>; any
				// other kind throws on the cast.
				return ((RangedStateDetails<double>)GainReduction.StateDetails).Minimum;
			}
		}

		public double WayGainReductionMaximum
		{
			get
			{
				return ((RangedStateDetails<double>)GainReduction.StateDetails).Maximum;
			}
		}

		public bool SignalPresenceActive
		{
			get
			{
				return m_SignalPresenceActive;
			}
			set
			{
				if (m_SignalPresenceActive != value)
				{
					m_SignalPresenceActive = value;
					OnPropertyChanged("SignalPresenceActive");
				}
			}
		}

		public bool InputEqActive
		{
			get
			{
				return m_InputEqActive;
			}
			set
			{
				if (m_InputEqActive != value)
				{
					m_InputEqActive = value;
					OnPropertyChanged("InputEqActive");
				}
			}
		}

		public double WayOutputVoltage
		{
			get
			{
				return OutputVoltage.RemoteState;
			}
		}

		public double WayOutputVoltageMinimum
		{
			get
			{
				return ((NumericalStateDetailsWithConversionFactor)OutputVoltage.StateDetails).Minimum;
			}
		}

		public double WayOutputVoltageMaximum
		{
			get
			{
				return ((NumericalStateDetailsWithConversionFactor)OutputVoltage.StateDetails).Maximum;
			}
		}

		public double WayHeadroom
		{
			get
			{
				return m_wayHeadroom;
			}
			private set
			{
				// object.Equals on the boxed doubles treats NaN as equal to NaN, so a repeated NaN
				// raises no notification.
				if (object.Equals(m_wayHeadroom, value))
				{
					return;
				}
				m_wayHeadroom = value;
				OnPropertyChanged("WayHeadroom");
			}
		}

		/// <summary>
		/// Upper clamp bound used by updateFlexaHeadroom; the minimum below is the lower one.
		/// </summary>
		public double WayHeadroomMaximum
		{
			get
			{
				return 18;
			}
		}

		public double WayHeadroomMinimum
		{
			get
			{
				return -48;
			}
		}

		public bool GainReductionLimiting
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Holds only Mute, added in InitializeComponents; the description list stays empty.
		/// </summary>
		public List<RemoteableComponent<bool>> MutableChannels { get; private set; }

		public List<string> MutableChannelsDescription { get; private set; }

		public string AdditionalDescription
		{
			get
			{
				return m_AdditionalDescription;
			}
		}

		public IEditableComponent<double> ProvideGain
		{
			get
			{
				return OutputAttenuation;
			}
		}

		public RemoteComponent<double> GainReduction { get; private set; }

		/// <summary>
		/// The interface's headroom is the combined FlexaHeadroom value, not the raw Headroom meter
		/// exposed by the public property.
		/// </summary>
		RemoteComponent<double> IProvideHeadroom.Headroom
		{
			get
			{
				return FlexaHeadroom;
			}
		}

		public override double OverallGroupDelay
		{
			get
			{
				// Only the input equalizer delay counts here; no inherited term is added, unlike
				// the gain properties below.
				return InputEqualizer.Delay.EditableState;
			}
		}

		public override double OverallGroupGain
		{
			get
			{
				// With a merged group equalizer, InputEqualizer.Gain carries the group gain, which
				// is added to the channel's inherited gain.
				return InputEqualizer.Gain.EditableState + base.OverallGroupGain;
			}
		}

		public override double OverallGain
		{
			get
			{
				return InputEqualizer.Gain.EditableState + base.OverallGain;
			}
		}

		public RemoteComponent<double> FlexaHeadroom { get; private set; }

		public RemoteableLockerComponent<ushort> ChannelLockCode { get; private set; }

		public RemoteComponent<double> Power { get; private set; }

		public RemoteComponent<double> Headroom { get; private set; }

		[Obsolete("Preset protection is not used anymore")]
		public RemoteableComponent.WithCommand<PresetProtection> PresetProtection { get; private set; }

		public PeakLimiter PeakLimiter { get; private set; }

		public PowerLimiter PowerLimiter { get; private set; }

		public KDSPOutputEqualizer OutputEqualizer { get; private set; }

		public KDSPInputEqualizer InputEqualizer { get; private set; }

		public DampingController DampingController { get; private set; }

		public GainReductionHistory GainReductionHistory { get; private set; }

		public RemoteableComponent.WithCommand<double> GlobalDelay { get; private set; }

		public GpoController Gpo { get; private set; }

		private readonly string m_AdditionalDescription = string.Empty;

		internal KDSPChannel()
		{
			m_CRC = new ThreadSafe<ushort?>(null);
			// The history is created here, not in InitializeComponents, so the meter and status
			// handlers can append to it from the first update.
			GainReductionHistory = new GainReductionHistory(600);
		}

		/// <summary>
		/// Turns input-equalizer changes into notifications for the overall values that depend on
		/// them; other property names are ignored.
		/// </summary>
		private void InputEqualizer_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "Gain")
			{
				OnPropertyChanged("OverallGroupGain");
				OnPropertyChanged("OverallGain");
			}
			else
			{
				if (e.PropertyName == "Delay")
				{
					OnPropertyChanged("OverallDelay");
					OnPropertyChanged("OverallGroupDelay");
				}
			}
		}

		private void GainReduction_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only remote changes matter, because the headroom display is built from measured
			// values.
			if (e.PropertyName == "RemoteState")
			{
				OnPropertyChanged("WayGainReduction");
				updateFlexaHeadroom();
			}
		}

		private void OutputVoltage_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "RemoteState")
			{
				OnPropertyChanged("WayOutputVoltage");
			}
		}

		private void Headroom_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "RemoteState")
			{
				updateFlexaHeadroom();
			}
		}

		private void SignalPresence_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			SignalPresenceActive = SignalPresence.RemoteState;
		}

		private void DspEnable_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			SetInputEqActive();
		}

		private void Delay_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			OnPropertyChanged("OverallDelay");
			OnPropertyChanged("OverallGroupDelay");
		}

		private void Gain_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			OnPropertyChanged("OverallGroupGain");
			OnPropertyChanged("OverallGain");
		}

		/// <summary>
		/// Fires on any property change of the group equalizer's gain or delay. Only an
		/// EditableState change pushes the group to the amplifier, through the IGroup found among
		/// the sender's ancestors. The four overall notifications are raised in every case.
		/// </summary>
		private void OnGrupPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName.Equals("EditableState"))
			{
				var group = ((IComponent)sender).ParentOrDefault<IComponentContainer>(container => container is IGroup) as IGroup;

				if (group != null)
				{
					SaveGroupOnBoard(group);
				}
			}

			OnPropertyChanged("OverallDelay");
			OnPropertyChanged("OverallGroupDelay");
			OnPropertyChanged("OverallGroupGain");
			OnPropertyChanged("OverallGain");
		}

		private void OnChannelLockCodePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName.Equals("EditableState"))
			{
				OnPropertyChanged("IsChannelPresetLocked");
			}
		}

		private void FlexaHeadroom_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "RemoteState")
			{
				WayHeadroom = FlexaHeadroom.RemoteState;
			}
		}

		/// <summary>
		/// Lets the GetChildren iterator enumerate the inherited children before the KDSP ones; the
		/// two helpers below do the same for components and realign commands.
		/// </summary>
		private IEnumerable<IComponentContainer> GetBaseChildren()
		{
			return base.GetChildren();
		}

		private IEnumerable<IComponent> GetBaseComponents()
		{
			return base.GetComponents();
		}

		private IEnumerable<Command> GetBaseRealignSubCommands()
		{
			return base.GetRealignSubCommands();
		}

		private ushort? GetCRC()
		{
			return m_CRC.Value;
		}

		private static TimeSpan? GetMaximumRefreshDelay()
		{
			// Returning null disables the time-based refresh in OnUpdateStatusOperation, so only
			// _CheckKDSPCanModify opens it.
			return default(TimeSpan?);
		}

		/// <summary>
		/// Used when the device CRC equals the CRC of the local editable state. The device already
		/// holds the edited values, so each remote state is set to its editable state without
		/// reading the channel back.
		/// </summary>
		private void RealignRemoteStateFromEditableState()
		{
			PresetProtection.UpdateRemoteState(PresetProtection.EditableState);
			m_AuxDelay.UpdateRemoteState(m_AuxDelay.EditableState);
			PeakLimiter._RealignRemoteStateFromEditableState();
			PowerLimiter._RealignRemoteStateFromEditableState();
			DampingController._RealignRemoteStateFromEditableState();
			OutputEqualizer._RealignRemoteStateFromEditableState();
			Gpo._RealignRemoteStateFromEditableState();
		}

		private void SetCRC(ushort? crc)
		{
			m_CRC.Value = crc;
		}

		private void SetInputEqActive()
		{
			// Both the amplifier DSP switch and the module input-processing switch must be on; the
			// editable states are read, so the flag follows local edits.
			InputEqActive = ((KDSPAmplifier) Module.Amplifier).DSPEnable.EditableState && ((KDSPModule) Module).InputProcessingEnable.EditableState;
		}

		/// <summary>
		/// The display shows gain reduction while limiting is active, otherwise the negated
		/// headroom, clamped to -48…18. For example, GainReduction 0.005 counts as zero, so
		/// Headroom 25 gives -25; Headroom -30 gives 30, clamped to 18; GainReduction -6 gives -6.
		/// </summary>
		private void updateFlexaHeadroom()
		{
			double newRemoteState;

			if (Math.Abs(GainReduction.RemoteState) > 0.01)
			{
				newRemoteState = GainReduction.RemoteState;
			}
			else
			{
				newRemoteState = -Headroom.RemoteState;
			}

			FlexaHeadroom.UpdateRemoteState(newRemoteState.Clamp(WayHeadroomMinimum, WayHeadroomMaximum));
		}

		internal void _AllowRemoteStatesRefresh()
		{
			// A null CRC makes the next status update request a full channel status.
			SetCRC(null);
		}

		internal ChannelLockingParametersCollection _GetChannelLockingParameters()
		{
			return GetChannelLockingParameters();
		}

		internal ChannelParametersCollection _GetChannelPresetParameters()
		{
			return GetChannelPresetParameters();
		}

		internal DSPChannelIdentifier _GetDSPIdentifier()
		{
			// Index goes through byte, so the channel index must fit the DSP identifier's range.
			return (DSPChannelIdentifier)(byte)Index;
		}

		internal void _PopulateGeneralLockingParameters(GeneralLockingParametersCollection collection)
		{
			// The collection holds lock codes for every channel; this channel writes only its own
			// slot, selected by Index.
			collection.ChannelLockCodes[Index] = ChannelLockCode.EditableState;
		}

		internal bool _UpdateChannelStatusOperationHandler(UpdateChannelStatus operation)
		{
			// The version is stored before anything else, so presets built from this point on
			// carry the device's version even if the virtual handler rejects the operation.
			m_ParametersVersion = operation.Parameters.Version;
			if (OnUpdateChannelStatusOperation(operation))
			{
				DampingController._UpdateChannelStatusOperation(operation);
				PeakLimiter._UpdateChannelStatusOperationHandler(operation);
				PowerLimiter._UpdateChannelStatusOperationHandler(operation);
				OutputEqualizer._UpdateChannelStatusOperationHandler(operation);

				return true;
			}
			return false;
		}

		internal bool _UpdateDSPMetersOperationHandler(DalroVio.Audio.Common.Operations.KDSP.UpdateMeters operation)
		{
			Headroom.UpdateRemoteState(operation.Headroom);
			GainReduction.UpdateRemoteState(operation.GainReduction);
			Power.UpdateRemoteState(operation.Power);

			// The history is appended after the update, so it records the value just stored.
			GainReductionHistory.Add(GainReduction.RemoteState);

			return true;
		}

		internal bool _UpdateIEC60849ParametersOperationHandler(Common.Operations.IEC60849.UpdateParameters operation)
		{
			// The global delay remote state is taken from the AuxDelay field of the IEC 60849
			// parameters; the result comes from the GPO controller alone.
			GlobalDelay.UpdateRemoteState(operation.Parameters.AuxDelay);
			return Gpo._UpdateGpoParametersOperationHandler(operation);
		}

		protected ushort ComputeEditableStateCRC()
		{
			// Built from the same collection that GetChannelPresetParameters sends, so it compares
			// directly with the device's channel CRC.
			return GetChannelPresetParameters().GetCRC();
		}

		protected ChannelLockingParametersCollection GetChannelLockingParameters()
		{
			var collection = new ChannelLockingParametersCollection
			{
				PeakLimiter = PeakLimiter.Locking.EditableState,
				PowerLimiter = PowerLimiter.Locking.EditableState,
				DampingControl = DampingController.Locking.EditableState
			};

			OutputEqualizer._PopulateLockingParameters(collection);

			return collection;
		}

		protected ChannelParametersCollection GetChannelPresetParameters()
		{
			// IsGEqBypassed is fixed to true; the sub-containers then add their own fields to the
			// collection.
			var collection = new ChannelParametersCollection(m_ParametersVersion.HasValue ? m_ParametersVersion.Value : (ushort)0)
			{
				IsGEqBypassed = true,
				PresetProtection = PresetProtection.EditableState,
				AuxDelay = m_AuxDelay.EditableState,
				MinGainTrim = m_MinGainTrim,
				MaxGainTrim = m_MaxGainTrim
			};

			PeakLimiter._PopulatePresetParameters(collection);
			PowerLimiter._PopulatePresetParameters(collection);
			DampingController._PopulatePresetParameters(collection);
			OutputEqualizer._PopulatePresetParameters(collection);

			return collection;
		}

		/// <summary>
		/// Inherited children come first; the KDSP sub-containers follow in a fixed order.
		/// </summary>
		protected override IEnumerable<IComponentContainer> GetChildren()
		{
			foreach (var child in GetBaseChildren())
			{
				yield return child;
			}

			yield return PeakLimiter;
			yield return PowerLimiter;
			yield return OutputEqualizer;
			yield return InputEqualizer;
			yield return DampingController;
			yield return Gpo;
		}

		protected override IEnumerable<IComponent> GetComponents()
		{
			foreach (var component in GetBaseComponents())
			{
				yield return component;
			}

			yield return m_AuxDelay;
			yield return PresetProtection;
			yield return ChannelLockCode;
			yield return Headroom;
			yield return GainReduction;
			yield return Power;
			yield return GlobalDelay;
		}

		/// <summary>
		/// For an advanced group, a 96-slot array is filled by each filter's absolute index, so
		/// AbsoluteFilterIndex must stay within 0–95. Only read-only input-equalizer layers whose
		/// reference layer belongs to this group contribute, and unfilled slots stay null. For any
		/// other group, FilterEntries is left unset.
		/// </summary>
		protected GroupFiltersParametersCollection GetGroupFiltersParameters(IGroup group)
		{
			var collection = new GroupFiltersParametersCollection();

			var advancedGroup = group as IAdvancedGroup;

			if (advancedGroup != null)
			{
				var entries = new GroupFilterEntry[96];

				foreach (InputEqualizerReadOnlyLayer layer in InputEqualizer.Layers.Where(layer =>
				{
					var kDSPInputEqualizerReadOnlyLayer = layer as KDSPInputEqualizerReadOnlyLayer;

					return kDSPInputEqualizerReadOnlyLayer != null && group.Equals(kDSPInputEqualizerReadOnlyLayer.ReferenceLayer.ParentOrDefault<IComponentContainer>(container => container is IGroup));
				}))
				{
					foreach (KDSPDualRaisedCosineShelfReadOnlyFilter filter in layer.Filters)
					{
						entries[filter.ReferenceFilter.AbsoluteFilterIndex] = new GroupFilterEntry(filter.Id, (ushort)filter.ReferenceFilter.Layer.LayerIndex);
					}
				}

				collection.FilterEntries = entries;
			}

			return collection;
		}

		protected override GroupParametersCollection GetGroupParameters(IGroup group)
		{
			var advancedGroup = group as IAdvancedGroup;

			if (advancedGroup != null)
			{
				var parameters = base.GetGroupParameters(group);

				parameters.GroupType = GroupDataType.InputEqualizer;
				// The group equalizer's gain and delay are narrowed to float for the amplifier's
				// group record.
				parameters.Gain = (float)advancedGroup.Equalizer.Gain.EditableState;
				parameters.Delay = (float)advancedGroup.Equalizer.Delay.EditableState;

				return parameters;
			}

			return base.GetGroupParameters(group);
		}

		/// <summary>
		/// Yields nothing, not even the inherited commands, when no KDSPAmplifier ancestor exists.
		/// Otherwise the order is: inherited commands, input equalizer (if present), custom FIR,
		/// then global delay and IEC 60849 parameters, each gated by an amplifier capability.
		/// </summary>
		protected override IEnumerable<Command> GetRealignSubCommands()
		{
			var amplifier = this.ParentOrDefault<KDSPAmplifier>();

			if (amplifier != null)
			{
				foreach (var command in GetBaseRealignSubCommands())
				{
					yield return command;
				}

				if (amplifier.HasInputEqualizer)
				{
					foreach (var command in InputEqualizer._GetRealignSubCommands())
					{
						yield return command;
					}
				}

				if (amplifier.SupportsCustomFIR)
				{
					if (amplifier.SupportsEnhancedCustomFIRFeatures)
					{
						// The enhanced overload also carries the FIR sample rate; the other sends
						// enable, locking and taps only.
						yield return new SetCustomFilter(_GetDSPIdentifier(), OutputEqualizer.Layer.CustomFIR.Enable.EditableState, OutputEqualizer.Layer.CustomFIR.Locking.EditableState, OutputEqualizer.Layer.CustomFIR.SampleRate.EditableState, OutputEqualizer.Layer.CustomFIR.Taps.EditableState.AsArray());
					}
					else
					{
						yield return new SetCustomFilter(_GetDSPIdentifier(), OutputEqualizer.Layer.CustomFIR.Enable.EditableState, OutputEqualizer.Layer.CustomFIR.Locking.EditableState, OutputEqualizer.Layer.CustomFIR.Taps.EditableState.AsArray());
					}
				}

				if (amplifier.SupportsIEC60849AndGlobalDelay)
				{
					yield return new SetGlobalDelay(_GetDSPIdentifier(), GlobalDelay.EditableState);
					yield return new SetParameters(_GetDSPIdentifier(), Gpo._GetIEC60849ParametersCollection());
				}
			}
		}

		protected override void Initialize()
		{
			if (!(Module is KDSPModule))
			{
				throw new InvalidOperationException("KDSPChannel component container can be only used inside a KDSPModule component container");
			}
		}

		/// <summary>
		/// Each equalizer gets GlobalIndex before Initialize runs. The input equalizer is
		/// subscribed only after its own initialization.
		/// </summary>
		protected override void InitializeChildren()
		{
			base.InitializeChildren();

			PeakLimiter = new PeakLimiter();
			PeakLimiter._Initialize(this);
			PowerLimiter = new PowerLimiter();
			PowerLimiter._Initialize(this);
			OutputEqualizer = new KDSPOutputEqualizer
			{
				GlobalIndex = GlobalIndex
			};

			OutputEqualizer.Initialize(this);

			InputEqualizer = new KDSPInputEqualizer
			{
				GlobalIndex = GlobalIndex
			};

			InputEqualizer.Initialize(this);
			InputEqualizer.PropertyChanged += InputEqualizer_PropertyChanged;

			DampingController = new DampingController();
			DampingController._Initialize(this);
			Gpo = new GpoController();
			Gpo._Initialize(this);
		}

		protected override void InitializeComponents()
		{
			base.InitializeComponents();

			var amplifier = (KDSPAmplifier) Module.Amplifier;
			var amplifierModel = (BaseKDSPModel) amplifier.Model;

			// Aux delay edits go through the KDSP-counter variant of command invocation, unlike
			// GlobalDelay below, which uses a plain InvokeCommand.
			m_AuxDelay = new RemoteableComponent.WithCommand<double>(this, amplifierModel.GetStateDetails<NumericalChangeableStateDetails>(AuxChannelDelayStateDescriptor.Instance), (value) =>
			{
				amplifier.InvokeCommandAndUpdateKDSPCounter(new SetAuxDelay(_GetDSPIdentifier(), value), m_InvokeDelay, RESET_DEADLINE);
			});

			// The action is empty, so preset protection edits send no command.
			PresetProtection = new RemoteableComponent.WithCommand<PresetProtection>(this, amplifierModel.GetStateDetails<EnumerableStateDetails<PresetProtection>>(PresetProtectionStateDescriptor.Instance), (value) =>
			{
			});

			// The lock code is sent inside a full general-locking collection fetched from the
			// amplifier, with only this channel's slot replaced by the new value.
			ChannelLockCode = new RemoteableLockerComponent<ushort>(this, amplifierModel.GetStateDetails<StateDetails<ushort>>(ChannelLockCodeStateDescriptor.Instance), (value) =>
			{
				var collection = amplifier._GetGeneralLockingParameters();

				collection.ChannelLockCodes[Index] = value;

				amplifier.InvokeCommandAndUpdateCounter(new SetGeneralLocking(collection), m_InvokeDelay, RESET_DEADLINE);
			});

			GainReduction = new RemoteComponent<double>(this, amplifierModel.GetStateDetails<NumericalStateDetails>(GainReductionStateDescriptor.Instance));
			Headroom = new RemoteComponent<double>(this, amplifierModel.GetStateDetails<NumericalStateDetails>(HeadroomStateDescriptor.Instance));
			Power = new RemoteComponent<double>(this, amplifierModel.GetStateDetails<NumericalStateDetails>(PowerStateDescriptor.Instance));

			GlobalDelay = new RemoteableComponent.WithCommand<double>(this, amplifierModel.GetStateDetails<NumericalChangeableStateDetails>(GlobalDelayStateDescriptor.Instance), (value) =>
			{
				Module.Amplifier.InvokeCommand(new SetGlobalDelay(_GetDSPIdentifier(), value), m_InvokeDelay);
			});

			// Synchronization on editable changes is requested with IsNotInitializing, so edits
			// made during initialization are not sent.
			m_AuxDelay.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
			PresetProtection.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
			ChannelLockCode.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
			GlobalDelay.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);

			ChannelLockCode.PropertyChanged += OnChannelLockCodePropertyChanged;

			MutableChannels = new List<RemoteableComponent<bool>>();
			MutableChannels.Add(Mute);
			MutableChannelsDescription = new List<string>();

			// FlexaHeadroom is created last because updateFlexaHeadroom reads Headroom and
			// GainReduction, which must already exist. The call after the subscription gives it,
			// and so WayHeadroom, an initial value.
			FlexaHeadroom = new RemoteComponent<double>(this, new NumericalChangeableStateDetails(-48, -48, 10, 0.1, 5, UnitMeasure.Decibel), "Headroom");
			FlexaHeadroom.PropertyChanged += FlexaHeadroom_PropertyChanged;
			updateFlexaHeadroom();
		}

		/// <summary>
		/// Channels joining a non-advanced group get only the inherited behaviour. The
		/// remove-then-add pairs keep handlers single when the channel is assigned more than once.
		/// The group-equalizer handlers are added without prior removal.
		/// </summary>
		protected override void OnAssignedToGroup(IGroup group)
		{
			base.OnAssignedToGroup(group);

			var advancedGroup = group as IAdvancedGroup;

			if (advancedGroup == null)
			{
				return;
			}

			var groupEqualizer = advancedGroup.Equalizer;

			((DalroVio.Entities.Components.Multi.EditableMultiComponent<double>)InputEqualizer.Gain).Merge(groupEqualizer.Gain);
			((DalroVio.Entities.Components.Multi.EditableMultiComponent<double>)InputEqualizer.Delay).Merge(groupEqualizer.Delay);

			InputEqualizer.Gain.PropertyChanged -= Gain_PropertyChanged;
			InputEqualizer.Gain.PropertyChanged += Gain_PropertyChanged;
			InputEqualizer.Delay.PropertyChanged -= Delay_PropertyChanged;
			InputEqualizer.Delay.PropertyChanged += Delay_PropertyChanged;
			groupEqualizer.Gain.PropertyChanged += OnGrupPropertyChanged;
			groupEqualizer.Delay.PropertyChanged += OnGrupPropertyChanged;
			SignalPresence.PropertyChanged -= SignalPresence_PropertyChanged;
			SignalPresence.PropertyChanged += SignalPresence_PropertyChanged;
			// Seeded here because the handler only reacts to later changes.
			SignalPresenceActive = SignalPresence.RemoteState;
			((KDSPAmplifier)Module.Amplifier).DSPEnable.PropertyChanged -= DspEnable_PropertyChanged;
			((KDSPAmplifier)Module.Amplifier).DSPEnable.PropertyChanged += DspEnable_PropertyChanged;
			((KDSPModule)Module).InputProcessingEnable.PropertyChanged -= DspEnable_PropertyChanged;
			((KDSPModule)Module).InputProcessingEnable.PropertyChanged += DspEnable_PropertyChanged;
			SetInputEqActive();

			OutputVoltage.PropertyChanged -= OutputVoltage_PropertyChanged;
			OutputVoltage.PropertyChanged += OutputVoltage_PropertyChanged;
			Headroom.PropertyChanged -= Headroom_PropertyChanged;
			Headroom.PropertyChanged += Headroom_PropertyChanged;
			GainReduction.PropertyChanged -= GainReduction_PropertyChanged;
			GainReduction.PropertyChanged += GainReduction_PropertyChanged;

			// Every layer of the group's equalizer is merged into this channel's input equalizer.
			foreach (var layer in (group as IAdvancedGroup).Equalizer.Layers)
			{
				InputEqualizer.Merge(layer);
			}
		}

		protected override void OnCommandFailed(Command command)
		{
			base.OnCommandFailed(command);

			// Sub-containers may not exist yet if a command fails before InitializeChildren has
			// run.
			if (InputEqualizer != null)
			{
				InputEqualizer._ReportCommandFailed(command);
			}


			if (OutputEqualizer != null)
			{
				OutputEqualizer.Layer.CustomFIR._ReportCommandFailed(command);
			}
		}

		protected override void OnLinkDown()
		{
			base.OnLinkDown();

			// Clearing the CRC forces a full status request once the link returns.
			SetCRC(null);

			DampingController._LinkDown();
			m_AuxDelay.InvalidateRemoteState();
			PresetProtection.InvalidateRemoteState();
			Gpo._LinkDown();
			PeakLimiter._LinkDown();
			PowerLimiter._LinkDown();
			OutputEqualizer._OnLinkDown();
			InputEqualizer._OnLinkDown();
			ChannelLockCode.InvalidateRemoteState();

			Headroom.InvalidateRemoteState();
			GainReduction.InvalidateRemoteState();
			Power.InvalidateRemoteState();
			GlobalDelay.InvalidateRemoteState();

			// Meters are invalidated and then set to their defaults, so displays show defaults
			// rather than stale values while offline.
			Headroom.UpdateRemoteState(Headroom.StateDetails.Default);
			GainReduction.UpdateRemoteState(GainReduction.StateDetails.Default);
			Power.UpdateRemoteState(Power.StateDetails.Default);

			GainReductionHistory.Reset();
		}

		protected override bool OnReportRejectOperation(ReportReject operation)
		{
			if (base.OnReportRejectOperation(operation))
			{
				InputEqualizer._ReportRejectOperationHandler(operation);

				return true;
			}
			return false;
		}

		/// <summary>
		/// If the channel holds a group slot, the slot is first overwritten with the parameters of
		/// a fresh advanced group entity created with an empty Guid, before the inherited
		/// unassignment runs. First throws if no advanced group model is registered.
		/// </summary>
		protected override void OnUnassignedFromGroup(IGroup group)
		{
			ushort slot;

			if (TryGetGroupSlot(group, out slot))
			{
				var fakeGroup = (IAdvancedGroup)Caliburn.Micro.IoC.Get<DalroVio.Audio.Windows.IAudioPluginHost>().AudioSystem.ModelManager.GetModels().OfType<IGroupModel>().First(x => x.GroupType == GroupModelType.AdvancedGroup).CreateEntity(Guid.Empty);

				((KDSPAmplifier)Module.Amplifier).SaveGroupOnBoard(GetIdentifier(), slot, GetGroupParameters(fakeGroup), GetGroupFiltersParameters(fakeGroup));
			}

			base.OnUnassignedFromGroup(group);

			var advancedGroup = group as IAdvancedGroup;

			if (advancedGroup == null)
			{
				return;
			}

			var groupEqualizer = advancedGroup.Equalizer;

			// Group-equalizer handlers are detached before unmerging, so the unmerge triggers no
			// on-board save.
			groupEqualizer.Gain.PropertyChanged -= OnGrupPropertyChanged;
			groupEqualizer.Delay.PropertyChanged -= OnGrupPropertyChanged;
			((DalroVio.Entities.Components.Multi.EditableMultiComponent<double>)InputEqualizer.Gain).Unmerge(groupEqualizer.Gain);
			((DalroVio.Entities.Components.Multi.EditableMultiComponent<double>)InputEqualizer.Delay).Unmerge(groupEqualizer.Delay);

			foreach (var layer in (group as IAdvancedGroup).Equalizer.Layers)
			{
				InputEqualizer.Unmerge(layer);
			}
		}

		/// <summary>
		/// Stores the channel-level fields from the device; returning true lets
		/// _UpdateChannelStatusOperationHandler pass the operation on to the sub-containers.
		/// </summary>
		protected virtual bool OnUpdateChannelStatusOperation(UpdateChannelStatus operation)
		{
			m_AuxDelay.UpdateRemoteState(operation.Parameters.AuxDelay);
			PresetProtection.UpdateRemoteState(operation.Parameters.PresetProtection);
			m_MinGainTrim = operation.Parameters.MinGainTrim;
			m_MaxGainTrim = operation.Parameters.MaxGainTrim;
			return true;
		}

		protected override bool OnUpdateGeneralLockingOperation(Common.Operations.PresetLocking.UpdateGeneralLocking operation)
		{
			// The operation carries codes for all channels; this channel takes the entry at its
			// own Index.
			ChannelLockCode.UpdateRemoteState(operation.Parameters.ChannelLockCodes[Index]);

			return true;
		}

		protected override bool OnUpdateStatusOperation(UpdateStatus operation)
		{
			var amplifier = (KDSPAmplifier)Module.Amplifier;
			var result = base.OnUpdateStatusOperation(operation);
			var status = (AdvancedAudioDeviceStatus)operation.Status;
			var identifier = GetIdentifier();
			ushort value;
			// The configuration counter is null when the status lacks it; _CheckKDSPCanModify
			// receives it as is.
			ushort? counter = status.Counters.TryGetValue((byte)GeneralStatusCounter.ConfigurationCounter, out value) ? value : default(ushort?);
			var maximumRefreshDelay = GetMaximumRefreshDelay();

			// GetMaximumRefreshDelay returns null, so this block runs only when
			// _CheckKDSPCanModify allows it; otherwise the inherited result is returned untouched.
			if ((maximumRefreshDelay.HasValue && DateTime.Now - m_LastRefresh > maximumRefreshDelay.Value) || amplifier._CheckKDSPCanModify(counter))
			{
				// Without signal the device sends no useful meters, so they fall back to defaults
				// and the history records 0.
				if (!status.Modules[Module.Index].Channels[Index].IsSignalPresent)
				{
					Headroom.UpdateRemoteState(Headroom.StateDetails.Default);
					GainReduction.UpdateRemoteState(GainReduction.StateDetails.Default);
					Power.UpdateRemoteState(Power.StateDetails.Default);

					GainReductionHistory.Add(0);
				}

				if (amplifier.SupportsIEC60849AndGlobalDelay)
				{
					Gpo._UpdateStatusOperationHandler(operation);
				}
				
				// Called for its effect on the amplifier; the returned value is not used.
				amplifier._GetKDSPModificationsCounter();

				m_LastRefresh = DateTime.Now;

				byte moduleIndex;
				ParametersSubset crcType;

				// Only channels A and B are mapped, to CRC keys 1 and 2 with their parameter
				// subsets; any other identifier throws.
				switch (identifier)
				{
					case ChannelIdentifier.A:
						moduleIndex = 1;
						crcType = ParametersSubset.ChannelA;
						break;
					case ChannelIdentifier.B:
						moduleIndex = 2;
						crcType = ParametersSubset.ChannelB;
						break;
					default:
						throw new InvalidOperationException("Channel identifier is not supported");
				}

				ushort crc;
				ushort? newCRC = status.CRCs.TryGetValue(moduleIndex, out crc) ? crc : default(ushort?);
				var oldCRC = GetCRC();

				// With no stored CRC or none reported, a full channel read is requested (skipped
				// while the amplifier initializes) and the new CRC, possibly null, is stored.
				if (!oldCRC.HasValue || !newCRC.HasValue)
				{
					if (!Module.Amplifier.IsInitializing)
					{
						Module.Amplifier.InvokeCommand(new GetStatus(crcType));
					}

					SetCRC(newCRC);
				}
				else if (oldCRC.Value != newCRC.Value)
				{
					oldCRC = ComputeEditableStateCRC();

					if (oldCRC.Value == newCRC.Value)
					{
						RealignRemoteStateFromEditableState();
					}
					else if (amplifier._CheckKDSPCanModify(counter))
					{
						Module.Amplifier.InvokeCommand(new GetStatus(crcType), true, m_InvokeDelay);
					}

					SetCRC(newCRC);
				}

				return true;
			}

			return result;
		}

		public bool CheckChannelLockCode(ushort lockCode)
		{
			// Compares with the editable code, so a locally changed code applies before the device
			// confirms it.
			return lockCode == ChannelLockCode.EditableState;
		}

		public override BaseStatus GetStatus(StatusOperation operation)
		{
			var baseStatus = base.GetStatus(operation);

			using (var writer = new SerializationWriter())
			{
				// Layout version 2: global delay, aux delay, preset protection as short, lock
				// code. SetStatus case 2 must read the same order.
				writer.Write((byte)2);
				writer.Write(GlobalDelay.EditableState);
				writer.Write(m_AuxDelay.EditableState);
				writer.Write((short)PresetProtection.EditableState);
				writer.Write(ChannelLockCode.EditableState);
				var buffer = writer.ToArray();

				baseStatus.Registry.Add("bufkdspch", buffer);
			}

			return baseStatus;
		}

		/// <summary>
		/// Parameters are written as editable states; the channel-level fields come before the
		/// sub-containers, mirroring GetChannelPresetParameters.
		/// </summary>
		public void ImportParameters(ChannelParametersCollection collection)
		{
			m_AuxDelay.EditableState = collection.AuxDelay;
			PresetProtection.EditableState = collection.PresetProtection;
			m_MinGainTrim = collection.MinGainTrim;
			m_MaxGainTrim = collection.MaxGainTrim;
			PeakLimiter.ImportParameters(collection);
			PowerLimiter.ImportParameters(collection);
			DampingController.ImportParameters(collection);
			OutputEqualizer.ImportParameters(collection);
		}

		public override void SaveGroupOnBoard(IGroup group)
		{
			// Non-advanced groups use the inherited save; an advanced group is saved only if the
			// channel holds a slot for it, together with its filter entries.
			if (!(group is IAdvancedGroup))
			{
				base.SaveGroupOnBoard(group);
				return;
			}

			ushort slot;

			if (TryGetGroupSlot(group, out slot))
			{
				((KDSPAmplifier)Module.Amplifier).SaveGroupOnBoard(GetIdentifier(), slot, GetGroupParameters(group), GetGroupFiltersParameters(group));
			}
		}

		public override void SetStatus(BaseStatus status, StatusOperation operation)
		{
			base.SetStatus(status, operation);

			object obj;

			// A missing entry, a non-byte-array value or an unknown version byte leaves these
			// states unchanged.
			if (status.Registry.TryGetValue("bufkdspch", out obj))
			{
				var data = obj as byte[];

				if (data != null)
				{
					using (var reader = new SerializationReader(data))
					{
						switch (reader.ReadByte())
						{
							// Version 0 has a boolean and a byte between preset protection and
							// lock code; they are read only to skip them.
							case 0:
								m_AuxDelay.EditableState = reader.ReadDouble();
								PresetProtection.EditableState = (PresetProtection)reader.ReadInt16();
								reader.ReadBoolean();
								reader.ReadByte();
								ChannelLockCode.EditableState = reader.ReadUInt16();
								break;
							// Version 1 drops those two fields; version 2 then adds the global
							// delay in front.
							case 1:
								m_AuxDelay.EditableState = reader.ReadDouble();
								PresetProtection.EditableState = (PresetProtection)reader.ReadInt16();
								ChannelLockCode.EditableState = reader.ReadUInt16();
								break;
							case 2:
								GlobalDelay.EditableState = reader.ReadDouble();
								m_AuxDelay.EditableState = reader.ReadDouble();
								PresetProtection.EditableState = (PresetProtection)reader.ReadInt16();
								ChannelLockCode.EditableState = reader.ReadUInt16();
								break;
						}

						reader.Close();
					}
				}
			}
		}

		public override bool CanBeGroupedBy(IGroup group)
		{
			// The test checks IBasicGroup, while OnAssignedToGroup and SaveGroupOnBoard use
			// IAdvancedGroup for their extended handling.
			return group is IBasicGroup;
		}
	}
}
