/*
 * Models one DSP channel of an amplifier module. It creates and owns the limiter, damping,
 * equalizer and GPO sub-containers plus a set of remote-state components, and keeps each one's
 * editable (local) state and remote (device) state in step. Device operations such as status,
 * meters, channel status, locking and IEC60849 parameters update remote states, while edits to
 * commandable components send commands through the parent amplifier. Each status poll compares the
 * device's per-channel CRC with a cached one, then either realigns remote states from editable
 * states or asks for a fresh channel status. Joining an advanced group merges that group's
 * equalizer gain, delay and layers into the input equalizer and wires the change handlers that
 * keep the overall gain, delay and headroom properties current.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DalroVio.Audio;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Commands.CustomFilter;
using DalroVio.Audio.Common.Commands.GlobalDelay;
using DalroVio.Audio.Common.Commands.IEC60849;
using DalroVio.Audio.Common.Commands.KDSP;
using DalroVio.Audio.Common.Commands.KDSP.Channel;
using DalroVio.Audio.Common.Commands.PresetLocking;
using DalroVio.Audio.Common.Operations.PresetLocking;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Grouping;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Common.KDSP;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Common.Operations.IEC60849;
using DalroVio.Audio.Common.Operations.KDSP;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.Groups;
using DalroVio.Audio.Models.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Equalizers;
using DalroVio.Audio.Models.InputEqualizer;
using DalroVio.Audio.Models.KDSPSeries.InputEqualizer;
using DalroVio.Audio.Models.KDSPSeries.OutputEqualizer;
using DalroVio.Audio.Models.KSeries;
using DalroVio.BaseImplementations;
using DalroVio.Collections.LinqOverrides;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Extensions;
using DalroVio.Entities.Grouping;
using DalroVio.Extensions;
using DalroVio.FastSerialization;
using DalroVio.Globalization;
using DalroVio.Utilities;
using UnitMeasure=DalroVio.Globalization.UnitMeasure;
using IComponent=DalroVio.Entities.Components.IComponent;

namespace DalroVio.Audio.Models.KDSPSeries;

public class KDSPChannel : KChannel, IProvideGain,  IProvideGainReduction, IProvideHeadroom
{
	private const bool RESET_DEADLINE = false;

	/// <summary>
	/// Delay passed with each command sent from this channel's edit callbacks and with the queued
	/// refresh after a CRC mismatch.
	/// </summary>
	private static readonly TimeSpan m_InvokeDelay = TimeSpan.FromMilliseconds(250);

	/// <summary>
	/// Last device CRC seen for this channel's parameters. Null means unknown, which makes the next
	/// status poll request a channel status instead of comparing CRCs. It is read and written only
	/// through GetCRC and SetCRC.
	/// </summary>
	private readonly ThreadSafe<ushort?> m_CRC;

	private readonly string m_AdditionalDescription = string.Empty;

	/// <summary>
	/// Edits to this component send SetAuxDelay and also update the amplifier's KDSP counter.
	/// </summary>
	private RemoteableComponent.WithCommand<double> m_AuxDelay;

	private bool m_InputEqActive;

	/// <summary>
	/// Time of the last refresh pass in OnUpdateStatusOperation; it is read only in the
	/// elapsed-time check against the maximum refresh delay.
	/// </summary>
	private DateTime m_LastRefresh;

	/// <summary>
	/// The gain trim bounds are plain fields, not components. They are filled from channel status
	/// or imported parameters and written back only by GetChannelPresetParameters, so they feed
	/// into the editable-state CRC.
	/// </summary>
	private double m_MaxGainTrim;

	private double m_MinGainTrim;

	/// <summary>
	/// Version of the last received channel parameters. GetChannelPresetParameters uses it, falling
	/// back to 0 until a channel status has arrived.
	/// </summary>
	private ushort? m_ParametersVersion;

	private bool m_SignalPresenceActive;

	/// <summary>
	/// Mirror of FlexaHeadroom.RemoteState, kept in step by FlexaHeadroom_PropertyChanged.
	/// </summary>
	private double m_wayHeadroom;

	private bool m_powerIsLinked;

	private double m_powerLinkMultiplier;

	public bool ShowAlarmOnGroupOverview => true;

	/// <summary>
	/// Change notifications for this property come from GainReduction_PropertyChanged.
	/// </summary>
	public double WayGainReduction => GainReduction.RemoteState;

	public double WayGainReductionMinimum => GainReduction.StateDetails.AsTyped<NumericalStateDetails>().Minimum;

	public double WayGainReductionMaximum => GainReduction.StateDetails.AsTyped<NumericalStateDetails>().Maximum;

	/// <summary>
	/// Once the channel joins an advanced group, this follows SignalPresence.RemoteState; it raises
	/// a change only when the value actually differs.
	/// </summary>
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

	/// <summary>
	/// Set only through SetInputEqActive, from the amplifier's and module's enable flags.
	/// </summary>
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

	public double WayOutputVoltage => OutputVoltage.RemoteState;

	public double WayOutputVoltageMinimum => OutputVoltage.StateDetails.AsTyped<NumericalStateDetailsWithConversionFactor>().Minimum;

	public double WayOutputVoltageMaximum => OutputVoltage.StateDetails.AsTyped<NumericalStateDetailsWithConversionFactor>().Maximum;

	

	/// <summary>
	/// The private setter is fed by FlexaHeadroom, and the Equals check suppresses notifications
	/// when the value is unchanged.
	/// </summary>
	public double WayHeadroom
	{
		get
		{
			return m_wayHeadroom;
		}
		private set
		{
			if (!Equals(m_wayHeadroom, value))
			{
				m_wayHeadroom = value;
				OnPropertyChanged("WayHeadroom");
			}
		}
	}

	public bool PowerIsLinked
	{
		get
		{
			return m_powerIsLinked;
		}
		private set
		{
			if (!Equals(m_powerIsLinked, value))
			{
				m_powerIsLinked = value;
				OnPropertyChanged("PowerIsLinked");
			}
		}
	}

	public double PowerLinkMultiplier
	{
		get
		{
			return m_powerLinkMultiplier;
		}
		private set
		{
			if (!Equals(m_powerLinkMultiplier, value))
			{
				m_powerLinkMultiplier = value;
				OnPropertyChanged("PowerLinkMultiplier");
			}
		}
	}

	/// <summary>
	/// These bounds clamp the value that updateFlexaHeadroom writes into FlexaHeadroom.
	/// </summary>
	public double WayHeadroomMaximum => 18.0;

	public double WayHeadroomMinimum => -48.0;

	public bool GainReductionLimiting => false;

	/// <summary>
	/// After InitializeComponents, the list holds only this channel's own Mute component.
	/// </summary>
	public List<RemoteableComponent<bool>> MutableChannels { get; private set; }

	public List<string> MutableChannelsDescription { get; private set; }

	public string AdditionalDescription => m_AdditionalDescription;

	/// <summary>
	/// Exposes the base OutputAttenuation as the gain for IProvideGain.
	/// </summary>
	public IEditableComponent<double> ProvideGain => base.OutputAttenuation;

	public RemoteComponent<double> GainReduction { get; private set; }

	/// <summary>
	/// IProvideHeadroom consumers get the derived FlexaHeadroom rather than the raw Headroom meter.
	/// </summary>
	RemoteComponent<double> IProvideHeadroom.Headroom => FlexaHeadroom;

	/// <summary>
	/// Only the input equalizer's delay counts here; it carries the advanced group's delay once
	/// OnAssignedToGroup has merged it in.
	/// </summary>
	public override double OverallGroupDelay => InputEqualizer.Delay.EditableState;

	/// <summary>
	/// Adds the input equalizer gain, which includes the merged group gain, on top of the base
	/// group gain.
	/// </summary>
	public override double OverallGroupGain => InputEqualizer.Gain.EditableState + base.OverallGroupGain;


	public override double OverallGain => InputEqualizer.Gain.EditableState + base.OverallGain;

	/// <summary>
	/// Derived locally, not reported by the device: updateFlexaHeadroom fills it from the Headroom
	/// and GainReduction meters.
	/// </summary>
	public RemoteComponent<double> FlexaHeadroom { get; private set; }

	/// <summary>
	/// Change notification comes from OnChannelLockCodePropertyChanged whenever the lock code's
	/// editable state changes.
	/// </summary>
	public bool IsChannelPresetLocked => ChannelLockCode.IsLocked;

	public RemoteableLockerComponent<ushort> ChannelLockCode { get; private set; }

	public RemoteComponent<double> Power { get; private set; }

	public RemoteComponent<double> Headroom { get; private set; }

	[Obsolete("AuxDelay is not used anymore")]
	public RemoteableComponent<double> AuxDelay => m_AuxDelay;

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

	internal KDSPChannel()
	{
		// The CRC starts as null, so the first status poll requests a channel status instead of
		// comparing.
		m_CRC = new ThreadSafe<ushort?>(default(ushort?));

		GainReductionHistory = new GainReductionHistory(600);
	}

	/// <summary>
	/// Turns input equalizer gain or delay changes into the matching overall-property
	/// notifications.
	/// </summary>
	private void InputEqualizer_PropertyChanged(object sender, PropertyChangedEventArgs e)
	{
		if (e.PropertyName == "Gain")
		{
			OnPropertyChanged("OverallGroupGain");
			OnPropertyChanged("OverallGain");
		}
		else if (e.PropertyName == "Delay")
		{
			OnPropertyChanged("OverallDelay");
			OnPropertyChanged("OverallGroupDelay");
		}
	}

	/// <summary>
	/// Each new gain reduction reading is re-announced and also recomputes FlexaHeadroom, which
	/// depends on it.
	/// </summary>
	private void GainReduction_PropertyChanged(object sender, PropertyChangedEventArgs e)
	{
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
	/// When the group equalizer's gain or delay editable state changes, the group is written on
	/// board. All four overall notifications are raised for any property name.
	/// </summary>
	private void OnGrupPropertyChanged(object sender, PropertyChangedEventArgs e)
	{
		if (e.PropertyName.Equals("EditableState") && ((IComponent)sender).ParentOrDefault<IGroup>() is { } group)
		{
			SaveGroupOnBoard(group);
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
	/// Gives the iterator overrides below access to the base implementation.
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

	/// <summary>
	/// Returns null, so the elapsed-time condition in OnUpdateStatusOperation is false and only the
	/// KDSP counter check can start a refresh pass.
	/// </summary>
	private static TimeSpan? GetMaximumRefreshDelay()
	{
		return default(TimeSpan?);
	}

	/// <summary>
	/// Called when the editable-state CRC equals the device CRC. The device already holds what is
	/// edited, so remote states are set from editable states without reading parameters back.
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

	/// <summary>
	/// True only when both the amplifier's DSPEnable and the module's InputProcessingEnable
	/// editable states are true.
	/// </summary>
	private void SetInputEqActive()
	{
		InputEqActive = (((KDSPModule)base.Module).Amplifier as KDSPAmplifier).DSPEnable.EditableState && ((KDSPModule)base.Module).InputProcessingEnable.EditableState;
	}

	/// <summary>
	/// A gain reduction whose magnitude exceeds 0.01 takes priority; otherwise the negated headroom
	/// is used, and the result is clamped to [-48, 18]. Example: with GainReduction 0.005 and
	/// Headroom 12 the result is -12. With GainReduction -3 it is -3. With Headroom -60 the value
	/// 60 clamps to 18.
	/// </summary>
	private void updateFlexaHeadroom()
	{
		double num = ((!(Math.Abs(GainReduction.RemoteState) > 0.01)) ? (0.0 - Headroom.RemoteState) : GainReduction.RemoteState);
		FlexaHeadroom.UpdateRemoteState(num.Clamp(WayHeadroomMinimum, WayHeadroomMaximum));
	}

	/// <summary>
	/// Clearing the cached CRC makes the next status poll request a channel status rather than
	/// compare CRCs.
	/// </summary>
	internal void _AllowRemoteStatesRefresh()
	{
		SetCRC(default(ushort?));
	}

	internal ChannelLockingParametersCollection _GetChannelLockingParameters()
	{
		return GetChannelLockingParameters();
	}

	internal ChannelParametersCollection _GetChannelPresetParameters()
	{
		return GetChannelPresetParameters();
	}

	/// <summary>
	/// The channel index is cast to byte and then to the identifier enum, so index 0 maps to
	/// identifier value 0.
	/// </summary>
	internal DSPChannelIdentifier _GetDSPIdentifier()
	{
		return (DSPChannelIdentifier)(byte)base.Index;
	}

	/// <summary>
	/// Writes this channel's lock code into the amplifier-wide collection at this channel's index.
	/// </summary>
	internal void _PopulateGeneralLockingParameters(GeneralLockingParametersCollection collection)
	{
		collection.ChannelLockCodes[base.Index] = ChannelLockCode.EditableState;
	}

	/// <summary>
	/// The version is stored before the virtual handler runs, so it is kept even when the handler
	/// rejects. The sub-containers are updated only when the handler returns true.
	/// </summary>
	internal bool _UpdateChannelStatusOperationHandler(UpdateChannelStatus operation)
	{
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

	/// <summary>
	/// Setting Headroom and GainReduction also recomputes FlexaHeadroom through the handlers wired
	/// in OnAssignedToGroup. The history records the value after the update.
	/// </summary>
	internal bool _UpdateDSPMetersOperationHandler(DalroVio.Audio.Common.Operations.KDSP.UpdateMeters operation)
	{
		Headroom.UpdateRemoteState(operation.Headroom);
		GainReduction.UpdateRemoteState(operation.GainReduction);
		Power.UpdateRemoteState(operation.Power);
		GainReductionHistory.Add(GainReduction.RemoteState);
		return true;
	}

	/// <summary>
	/// GlobalDelay's remote state comes from the AuxDelay field of the IEC60849 parameters; the
	/// return value is Gpo's result.
	/// </summary>
	internal bool _UpdateIEC60849ParametersOperationHandler(UpdateParameters operation)
	{
		GlobalDelay.UpdateRemoteState(operation.Parameters.AuxDelay);
		return Gpo._UpdateGpoParametersOperationHandler(operation);
	}

	/// <summary>
	/// CRC of the preset parameter set built from editable states. OnUpdateStatusOperation compares
	/// it with the device CRC, so any field added to GetChannelPresetParameters changes this value.
	/// </summary>
	protected ushort ComputeEditableStateCRC()
	{
		return GetChannelPresetParameters().GetCRC();
	}

	protected ChannelLockingParametersCollection GetChannelLockingParameters()
	{
		ChannelLockingParametersCollection channelLockingParametersCollection = new ChannelLockingParametersCollection
		{
			PeakLimiter = PeakLimiter.Locking.EditableState,
			PowerLimiter = PowerLimiter.Locking.EditableState,
			DampingControl = DampingController.Locking.EditableState
		};
		OutputEqualizer._PopulateLockingParameters(channelLockingParametersCollection);
		return channelLockingParametersCollection;
	}

	protected ChannelParametersCollection GetChannelPresetParameters()
	{
		// IsGEqBypassed is always true here. Each sub-container then adds its own fields into the
		// same collection.
		ChannelParametersCollection channelParametersCollection = new ChannelParametersCollection(m_ParametersVersion ?? 0)
		{
			IsGEqBypassed = true,
			PresetProtection = PresetProtection.EditableState,
			AuxDelay = m_AuxDelay.EditableState,
			MinGainTrim = m_MinGainTrim,
			MaxGainTrim = m_MaxGainTrim
		};
		PeakLimiter._PopulatePresetParameters(channelParametersCollection);
		PowerLimiter._PopulatePresetParameters(channelParametersCollection);
		DampingController._PopulatePresetParameters(channelParametersCollection);
		OutputEqualizer._PopulatePresetParameters(channelParametersCollection);
		return channelParametersCollection;
	}

	/// <summary>
	/// Base children come first, followed by the sub-containers in a fixed order.
	/// </summary>
	protected override IEnumerable<IComponentContainer> GetChildren()
	{
		foreach (IComponentContainer baseChild in GetBaseChildren())
		{
			yield return baseChild;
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
		foreach (IComponent baseComponent in GetBaseComponents())
		{
			yield return baseComponent;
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
	/// For advanced groups, builds a 96-slot array indexed by each reference filter's absolute
	/// index; each entry holds the read-only filter id and its layer index. Slots without a filter
	/// keep their default value. For other groups, FilterEntries is left unset.
	/// </summary>
	protected GroupFiltersParametersCollection GetGroupFiltersParameters(IGroup group)
	{
		GroupFiltersParametersCollection groupFiltersParametersCollection = new GroupFiltersParametersCollection();

		if (group is IAdvancedGroup)
		{
			GroupFilterEntry[] filters = new GroupFilterEntry[96];
			// Only read-only input equalizer layers whose reference layer belongs to this group
			// are used.
			foreach (ILayer layer in InputEqualizer.Layers.Where( delegate(ILayer layer)
			{
				KDSPInputEqualizerReadOnlyLayer kDSPInputEqualizerReadOnlyLayer = layer as KDSPInputEqualizerReadOnlyLayer;
				return kDSPInputEqualizerReadOnlyLayer != null && group!.Equals(kDSPInputEqualizerReadOnlyLayer.ReferenceLayer.ParentOrDefault<IGroup>());
			}))
			{
				foreach (IFilter filter2 in layer.Filters)
				{
					// Every filter in a matching layer is cast to the dual raised-cosine shelf
					// type; any other filter type makes the cast throw InvalidCastException.
					KDSPDualRaisedCosineShelfReadOnlyFilter kDSPDualRaisedCosineShelfReadOnlyFilter = (KDSPDualRaisedCosineShelfReadOnlyFilter)filter2;
					filters[kDSPDualRaisedCosineShelfReadOnlyFilter.ReferenceFilter!.AbsoluteFilterIndex] = new GroupFilterEntry(kDSPDualRaisedCosineShelfReadOnlyFilter.Id, (ushort)kDSPDualRaisedCosineShelfReadOnlyFilter.ReferenceFilter!.Layer!.LayerIndex);
				}
			}
			groupFiltersParametersCollection.FilterEntries = filters;
		}
		return groupFiltersParametersCollection;
	}

	/// <summary>
	/// For advanced groups, the base parameters are tagged as DSPChannel and given the group
	/// equalizer's gain and delay as floats.
	/// </summary>
	protected override GroupParametersCollection GetGroupParameters(IGroup group)
	{
		if (group is IAdvancedGroup advancedGroup)
		{
			GroupParametersCollection baseParameters = base.GetGroupParameters(group);
			baseParameters.GroupType = GroupDataType.DSPChannel;
			baseParameters.Gain = (float)advancedGroup.Equalizer.Gain.EditableState;
			baseParameters.Delay = (float)advancedGroup.Equalizer.Delay.EditableState;
			return baseParameters;
		}
		return base.GetGroupParameters(group);
	}

	/// <summary>
	/// With no KDSPAmplifier parent, nothing is yielded. Otherwise the order is base commands,
	/// input equalizer (if supported), custom FIR, then global delay and IEC60849 parameters.
	/// </summary>
	protected override IEnumerable<Command> GetRealignSubCommands()
	{
		KDSPAmplifier amplifier = this.ParentOrDefault<KDSPAmplifier>();
		if (amplifier != null)
		{
			foreach (Command baseSubCommand in GetBaseRealignSubCommands())
			{
				yield return baseSubCommand;
			}
			if (amplifier.HasInputEqualizer)
			{
				foreach (Command inputEqSubCommand in InputEqualizer._GetRealignSubCommands())
				{
					yield return inputEqSubCommand;
				}
			}
			if (amplifier.SupportsCustomFIR)
			{
				// The enhanced command variant also carries the sample rate.
				if (amplifier.SupportsEnhancedCustomFIRFeatures)
				{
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
		// Later casts of Module to KDSPModule rely on this check having passed.
		if (!(base.Module is KDSPModule))
		{
			throw new InvalidOperationException("KDSPChannel component container can be only used inside a KDSPModule component container");
		}
	}

	/// <summary>
	/// Each sub-container is created after the base children, and GlobalIndex is set before
	/// Initialize is called.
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
			GlobalIndex = base.GlobalIndex
		};
		OutputEqualizer.Initialize(this);
		InputEqualizer = new KDSPInputEqualizer
		{
			GlobalIndex = base.GlobalIndex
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
		// The amplifier is captured by the command callbacks below.
		KDSPAmplifier amplifier = (KDSPAmplifier)base.Module.Amplifier;
		BaseKDSPModel baseKDSPModel = (BaseKDSPModel)amplifier.Model;
		m_AuxDelay = new RemoteableComponent.WithCommand<double>(this, baseKDSPModel.GetStateDetails<NumericalChangeableStateDetails>(AuxChannelDelayStateDescriptor.Instance), delegate(double value)
		{
			amplifier.InvokeCommandAndUpdateKDSPCounter(new SetAuxDelay(_GetDSPIdentifier(), value), m_InvokeDelay);
		});
		PresetProtection = new RemoteableComponent.WithCommand<PresetProtection>(this, baseKDSPModel.GetStateDetails<EnumerableStateDetails<DalroVio.Audio.Common.KDSP.PresetProtection>>(PresetProtectionStateDescriptor.Instance), delegate
		{
		});
		// A lock code edit rebuilds the whole general-locking set from the amplifier, replaces
		// this channel's slot and sends the complete set.
		ChannelLockCode = new RemoteableLockerComponent<ushort>(this, baseKDSPModel.GetStateDetails<StateDetails<ushort>>(ChannelLockCodeStateDescriptor.Instance), delegate(ushort value)
		{
			GeneralLockingParametersCollection generalLockingParametersCollection = amplifier._GetGeneralLockingParameters();
			generalLockingParametersCollection.ChannelLockCodes[base.Index] = value;
			amplifier.InvokeCommandAndUpdateCounter(new SetGeneralLocking(generalLockingParametersCollection), m_InvokeDelay);
		});
		GainReduction = new RemoteComponent<double>(this, baseKDSPModel.GetStateDetails<NumericalStateDetails>(GainReductionStateDescriptor.Instance));
		Headroom = new RemoteComponent<double>(this, baseKDSPModel.GetStateDetails<NumericalStateDetails>(HeadroomStateDescriptor.Instance));
		Power = new RemoteComponent<double>(this, baseKDSPModel.GetStateDetails<NumericalStateDetails>(PowerStateDescriptor.Instance));
		GlobalDelay = new RemoteableComponent.WithCommand<double>(this, baseKDSPModel.GetStateDetails<NumericalChangeableStateDetails>(GlobalDelayStateDescriptor.Instance), delegate(double value)
		{
			base.Module.Amplifier.InvokeCommand(new SetGlobalDelay(_GetDSPIdentifier(), value), m_InvokeDelay);
		});
		// Edits trigger synchronization only while IsNotInitializing holds.
		m_AuxDelay.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
		PresetProtection.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
		ChannelLockCode.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
		GlobalDelay.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
		ChannelLockCode.PropertyChanged += OnChannelLockCodePropertyChanged;
		

		MutableChannels = new List<RemoteableComponent<bool>>();
		MutableChannels.Add(base.Mute);
		MutableChannelsDescription = new List<string>();

		// FlexaHeadroom uses locally defined state details. The initial update computes it from
		// the current Headroom and GainReduction remote states.
		FlexaHeadroom = new RemoteComponent<double>(this, new NumericalChangeableStateDetails(-48.0, -48.0, 10.0, 0.1, 5.0, UnitMeasure.Decibel), "Headroom");
		FlexaHeadroom.PropertyChanged += FlexaHeadroom_PropertyChanged;
		updateFlexaHeadroom();
	}

	/// <summary>
	/// Each handler is removed before it is added, so repeated assignment does not subscribe twice.
	/// The group equalizer's layers are merged last.
	/// </summary>
	protected override void OnAssignedToGroup(IGroup group)
	{
		base.OnAssignedToGroup(group);
		if (!(group is IAdvancedGroup advancedGroup))
		{
			return;
		}
		IGroupEqualizer equalizer = advancedGroup.Equalizer;
		InputEqualizer.Gain.Merge(equalizer.Gain);
		InputEqualizer.Delay.Merge(equalizer.Delay);
		InputEqualizer.Gain.PropertyChanged -= Gain_PropertyChanged;
		InputEqualizer.Gain.PropertyChanged += Gain_PropertyChanged;
		InputEqualizer.Delay.PropertyChanged -= Delay_PropertyChanged;
		InputEqualizer.Delay.PropertyChanged += Delay_PropertyChanged;
		equalizer.Gain.PropertyChanged += OnGrupPropertyChanged;
		equalizer.Delay.PropertyChanged += OnGrupPropertyChanged;
		SignalPresence.PropertyChanged -= SignalPresence_PropertyChanged;
		SignalPresence.PropertyChanged += SignalPresence_PropertyChanged;
		SignalPresenceActive = SignalPresence.RemoteState;
		((KDSPAmplifier)base.Module.Amplifier).DSPEnable.PropertyChanged -= DspEnable_PropertyChanged;
		((KDSPAmplifier)base.Module.Amplifier).DSPEnable.PropertyChanged += DspEnable_PropertyChanged;
		((KDSPModule)base.Module).InputProcessingEnable.PropertyChanged -= DspEnable_PropertyChanged;
		((KDSPModule)base.Module).InputProcessingEnable.PropertyChanged += DspEnable_PropertyChanged;
		SetInputEqActive();
		OutputVoltage.PropertyChanged -= OutputVoltage_PropertyChanged;
		OutputVoltage.PropertyChanged += OutputVoltage_PropertyChanged;
		Headroom.PropertyChanged -= Headroom_PropertyChanged;
		Headroom.PropertyChanged += Headroom_PropertyChanged;
		GainReduction.PropertyChanged -= GainReduction_PropertyChanged;
		GainReduction.PropertyChanged += GainReduction_PropertyChanged;
		foreach (ILayer layer in equalizer.Layers)
		{
			InputEqualizer.Merge(layer);
		}
	}

	/// <summary>
	/// The null checks allow failure reports to arrive before the equalizers exist.
	/// </summary>
	protected override void OnCommandFailed(Command command)
	{
		base.OnCommandFailed(command);
		if (InputEqualizer != null)
		{
			InputEqualizer._ReportCommandFailed(command);
		}
		if (OutputEqualizer != null)
		{
			OutputEqualizer.Layer.CustomFIR._ReportCommandFailed(command);
		}
	}

	/// <summary>
	/// Clears the cached CRC so that reconnection requests a fresh channel status. Remote states
	/// are invalidated first; afterwards the meters are set to their defaults and the history is
	/// reset.
	/// </summary>
	protected override void OnLinkDown()
	{
		base.OnLinkDown();
		SetCRC(default(ushort?));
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
		Headroom.UpdateRemoteState(Headroom.StateDetails.Default);
		GainReduction.UpdateRemoteState(GainReduction.StateDetails.Default);
		Power.UpdateRemoteState(Power.StateDetails.Default);
		GainReductionHistory.Reset();
	}

	/// <summary>
	/// The input equalizer sees a reject only when the base handler accepted it.
	/// </summary>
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
	/// Before the base unassigns, an existing on-board slot is overwritten with the parameters of a
	/// new empty advanced group created with Guid.Empty. First throws if no Advanced group model
	/// exists.
	/// </summary>
	protected override void OnUnassignedFromGroup(IGroup group)
	{
		if (TryGetGroupSlot(group, out var index))
		{
			IAdvancedGroup emptyGroup = (IAdvancedGroup)PIoC.Get<IAudioPluginHost>().AudioSystem.ModelManager.GetModels().OfType<IGroupModel>()
				.First(x => x.GroupType == GroupModelType.Advanced)
				.CreateEntity(Guid.Empty);
			((KDSPAmplifier)base.Module.Amplifier).SaveGroupOnBoard(GetIdentifier(), index, GetGroupParameters(emptyGroup), GetGroupFiltersParameters(emptyGroup));
		}
		base.OnUnassignedFromGroup(group);
		if (!(group is IAdvancedGroup advancedGroup))
		{
			return;
		}
		// Unsubscribes from the group equalizer and unmerges its gain, delay and layers from the
		// input equalizer.
		IGroupEqualizer equalizer = advancedGroup.Equalizer;
		equalizer.Gain.PropertyChanged -= OnGrupPropertyChanged;
		equalizer.Delay.PropertyChanged -= OnGrupPropertyChanged;
		InputEqualizer.Gain.Unmerge(equalizer.Gain);
		InputEqualizer.Delay.Unmerge(equalizer.Delay);
		foreach (ILayer layer in equalizer.Layers)
		{
			InputEqualizer.Unmerge(layer);
		}
	}

	/// <summary>
	/// Virtual so derived channels can read extra fields. Returning true lets the sub-containers
	/// update too.
	/// </summary>
	protected virtual bool OnUpdateChannelStatusOperation(UpdateChannelStatus operation)
	{
		m_AuxDelay.UpdateRemoteState(operation.Parameters.AuxDelay);
		PresetProtection.UpdateRemoteState(operation.Parameters.PresetProtection);
		m_MinGainTrim = operation.Parameters.MinGainTrim;
		m_MaxGainTrim = operation.Parameters.MaxGainTrim;
		
		return true;
	}

	/// <summary>
	/// Picks this channel's lock code by its index.
	/// </summary>
	protected override bool OnUpdateGeneralLockingOperation(UpdateGeneralLocking operation)
	{
		ChannelLockCode.UpdateRemoteState(operation.Parameters.ChannelLockCodes[base.Index]);
		return true;
	}

	/// <summary>
	/// A refresh pass runs when the elapsed-time check or the amplifier's KDSP counter check
	/// (counter under key 1, null if absent) passes. In that pass, the meters are reset when no
	/// signal is present. The CRC is then compared: if either the cached or the reported CRC is
	/// missing, a status is requested unless the amplifier is initializing. If they differ and the
	/// editable CRC matches the reported one, remote states are realigned; otherwise a delayed
	/// status request is queued if modification is allowed. Example: cached A, reported B, editable
	/// B leads to a realign.
	/// </summary>
	protected override bool OnUpdateStatusOperation(UpdateStatus operation)
	{
		KDSPAmplifier kDSPAmplifier = (KDSPAmplifier)base.Module.Amplifier;
		bool baseResult = base.OnUpdateStatusOperation(operation);
		AdvancedAudioDeviceStatus status = (AdvancedAudioDeviceStatus)operation.Status;
		ChannelIdentifier identifier = GetIdentifier();

		ushort value;
		ushort? kDSPModificationsCounter = (status.Counters.TryGetValue(1, out value) ? new ushort?(value) : default(ushort?));
		TimeSpan? maximumRefreshDelay = GetMaximumRefreshDelay();

		if ((maximumRefreshDelay.HasValue && DateTime.Now - m_LastRefresh > maximumRefreshDelay) || kDSPAmplifier._CheckKDSPCanModify(kDSPModificationsCounter))
		{
			if (!status.Modules[base.Module.Index].Channels[base.Index].IsSignalPresent)
			{
				Headroom.UpdateRemoteState(Headroom.StateDetails.Default);
				GainReduction.UpdateRemoteState(GainReduction.StateDetails.Default);
				Power.UpdateRemoteState(Power.StateDetails.Default);
				GainReductionHistory.Add(0.0);
			}
			if (kDSPAmplifier.SupportsIEC60849AndGlobalDelay)
			{
				Gpo._UpdateStatusOperationHandler(operation);
			}
			kDSPAmplifier._GetKDSPModificationsCounter();
			m_LastRefresh = DateTime.Now;
			byte key;
			ParametersSubset refreshParametersSubset;
			// Only Channel1 and Channel2 are handled, using CRC keys 1 and 2; any other identifier
			// throws.
			if (identifier == ChannelIdentifier.Channel1)
			{
				key = 1;
				refreshParametersSubset = ParametersSubset.Channel1;
			}
			else
			{
				if (identifier != ChannelIdentifier.Channel2)
				{
					throw new InvalidOperationException("Channel identifier is not supported");
				}
				key = 2;
				refreshParametersSubset = ParametersSubset.Channel2;
			}

			ushort value2;
			ushort? valueOrDefault = (status.CRCs.TryGetValue(key, out value2) ? new ushort?(value2) : default(ushort?));
			ushort? cRC = GetCRC();
			if (!cRC.HasValue || !valueOrDefault.HasValue)
			{
				if (!base.Module.Amplifier.IsInitializing)
				{
					base.Module.Amplifier.InvokeCommand(new GetStatus(refreshParametersSubset));
				}
				// The reported CRC is cached in both branches, so an unchanged CRC on later polls
				// causes no further requests.
				SetCRC(valueOrDefault);
			}
			else if (cRC != valueOrDefault)
			{
				cRC = ComputeEditableStateCRC();
				ushort? num = cRC;
				if (num == valueOrDefault)
				{
					RealignRemoteStateFromEditableState();
				}
				else if (kDSPAmplifier._CheckKDSPCanModify(kDSPModificationsCounter))
				{
					base.Module.Amplifier.InvokeCommand(new GetStatus(refreshParametersSubset), enqueue: true, m_InvokeDelay);
				}
				SetCRC(valueOrDefault);
			}
			return true;
		}
		return baseResult;
	}


	/// <summary>
	/// Compares against the editable lock code, not the remote one.
	/// </summary>
	public bool CheckChannelLockCode(ushort lockCode)
	{
		return lockCode == ChannelLockCode.EditableState;
	}

	

	/// <summary>
	/// Adds four registry entries; SetStatus reads the same keys back when no buffer entry is
	/// present.
	/// </summary>
	public override BaseStatus GetStatus(StatusOperation operation)
	{
		BaseStatus status = base.GetStatus(operation);
		status.Registry["GlobalDelay"] = GlobalDelay.EditableState;
		status.Registry["AuxDelay"] = m_AuxDelay.EditableState;
		status.Registry["PresetProtection"] = (short)PresetProtection.EditableState;
		status.Registry["ChannelLockCode"] = ChannelLockCode.EditableState;
		return status;
	}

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

	/// <summary>
	/// Non-advanced groups go to the base. Advanced groups are saved only when this channel has a
	/// slot for the group.
	/// </summary>
	public override void SaveGroupOnBoard(IGroup group)
	{
		if (!(group is IAdvancedGroup))
		{
			base.SaveGroupOnBoard(group);
		}
		else if (TryGetGroupSlot(group, out var index))
		{
			((KDSPAmplifier)base.Module.Amplifier).SaveGroupOnBoard(GetIdentifier(), index, GetGroupParameters(group), GetGroupFiltersParameters(group));
		}
	}

	/// <summary>
	/// A byte[] under the buffer key starts with a layout byte. Layout 0 reads aux delay and
	/// protection, skips a bool and a byte, then reads the lock code. Layout 1 reads the same
	/// fields without the skipped pair. Layout 2 reads global delay first, then the same fields as
	/// layout 1. Any other layout byte reads nothing.
	/// </summary>
	public override void SetStatus(BaseStatus status, StatusOperation operation)
	{
		base.SetStatus(status, operation);
		if (status.Registry.TryGetValue("bufkdspch", out var value))
		{
			// A non-byte[] value under the buffer key leaves all states unchanged.
			if (!(value is byte[] buffer))
			{
				return;
			}
			using SerializationReader serializationReader = new SerializationReader(buffer);
			switch (serializationReader.ReadByte())
			{
			case 1:
				m_AuxDelay.EditableState = serializationReader.ReadDouble();
				PresetProtection.EditableState = (DalroVio.Audio.Common.KDSP.PresetProtection)serializationReader.ReadInt16();
				ChannelLockCode.EditableState = serializationReader.ReadUInt16();
				break;
			case 0:
				m_AuxDelay.EditableState = serializationReader.ReadDouble();
				PresetProtection.EditableState = (DalroVio.Audio.Common.KDSP.PresetProtection)serializationReader.ReadInt16();
				serializationReader.ReadBoolean();
				serializationReader.ReadByte();
				ChannelLockCode.EditableState = serializationReader.ReadUInt16();
				break;
			case 2:
				GlobalDelay.EditableState = serializationReader.ReadDouble();
				m_AuxDelay.EditableState = serializationReader.ReadDouble();
				PresetProtection.EditableState = (DalroVio.Audio.Common.KDSP.PresetProtection)serializationReader.ReadInt16();
				ChannelLockCode.EditableState = serializationReader.ReadUInt16();
				break;
			}
			serializationReader.Close();
		}
		else
		{
			// Without a buffer, each registry value is cast directly to its expected type.
			GlobalDelay.EditableState = (double)status.Registry["GlobalDelay"];
			m_AuxDelay.EditableState = (double)status.Registry["AuxDelay"];
			PresetProtection.EditableState = (DalroVio.Audio.Common.KDSP.PresetProtection)(short)status.Registry["PresetProtection"];
			ChannelLockCode.EditableState = (ushort)status.Registry["ChannelLockCode"];
		}
	}

	/// <summary>
	/// Only basic groups are accepted.
	/// </summary>
	public override bool CanBeGroupedBy(IGroup group)
	{
		return group is IBasicGroup;
	}
}
