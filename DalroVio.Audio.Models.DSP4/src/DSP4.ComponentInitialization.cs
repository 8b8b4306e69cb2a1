/*
 * Creates the DSP4 entity's state components once the base class has set up its own. Each
 * component is built from state details that the entity model looks up by descriptor. The six
 * source parameters (input routing, digital mode, digital gain trim, digital backup, A and B
 * routing) all share one SetSystemParametersData command. A change to any one of them sends its
 * new value together with the current editable states of the other five. Four of them are also
 * locked by SourceLockCode; a lock change sends SetSourceLocking for the current preset. Most of
 * these components send nothing while the entity is initializing.
 */
namespace DalroVio.Audio.Models.DSP4
{
	using DalroVio.Audio.Common;
	using DalroVio.Audio.Common.DSP4.Commands.Input;
	using DalroVio.Audio.Components.Descriptors;
	using DalroVio.Audio.Common.DSP4;
	using DalroVio.Audio.Common.DSP4.Commands;
	using DalroVio.Audio.Common.DSP4.Commands.PresetLocking;
	using DalroVio.Audio.Common.DSP4.Locking;
	using DalroVio.Audio.Common.Interfaces;
	using DalroVio.Audio.Components.Details;
	using DalroVio.Audio.Entities.Features;
	using DalroVio.Audio.Entities.Presets;
	using DalroVio.Audio.Entities.Wrappers;
	using DalroVio.Audio.Entities.Wrappers.Interfaces;
	using DalroVio.Audio.Models.Components.Descriptors;
	using DalroVio.Audio.Models.DSP4.Components.Descriptors;
	using DalroVio.Audio.Models.DSP4.Components.Details;
	using DalroVio.Entities;
	using DalroVio.Entities.ActiveSpeakers;
	using DalroVio.Entities.Components;
	using DalroVio.Entities.Components.Base;
	using DalroVio.Entities.Components.Generic;
	using DalroVio.Entities.Extensions;
	using DalroVio.Entities.Grouping;
	using DalroVio.Events;
	using DalroVio.Mathematics;

	public partial class DSP4 : SynchronizableEntity, IPresetManageable, ISupportOutputVoltageLevel, IProvideGainReduction, IProvideMainsPresence, IProvideCurrentPresetInfo, ISupportPresetModified, ISupportInputProcessing, IActiveSpeaker
	{
		protected override void InitializeComponents()
		{
			base.InitializeComponents();

			// The `as` cast yields null if Model does not implement IComponentAwareEntityModel,
			// and the first GetStateDetails call below would then throw a NullReferenceException.
			var model = Model as IComponentAwareEntityModel;
			// SlotLockingCode is read-only and shares GeneralLockCodeStateDescriptor with
			// SourceLockCode below.
			SlotLockingCode = new RemoteComponent<ushort>(this, model.GetStateDetails<StateDetails<ushort>>(GeneralLockCodeStateDescriptor.Instance), nameof(SlotLockingCode));

			AnalogSignalPresence = new RemoteComponent<bool>(this, model.GetStateDetails<BooleanStateDetails>(SignalPresenceAnalogStateDescriptor.Instance), nameof(AnalogSignalPresence));
			DigitalLeftSignalPresence = new RemoteComponent<bool>(this, model.GetStateDetails<BooleanStateDetails>(SignalPresenceLeftDigitalStateDescriptor.Instance), nameof(DigitalLeftSignalPresence));
			DigitalRightSignalPresence = new RemoteComponent<bool>(this, model.GetStateDetails<BooleanStateDetails>(SignalPresenceRightDigitalStateDescriptor.Instance), nameof(DigitalRightSignalPresence));
			// Unlike the analog, left digital and right digital presence components, which only
			// mirror remote state, the combined SignalPresence is a remoteable component.
			SignalPresence = new RemoteableComponent<bool>(this, model.GetStateDetails<BooleanStateDetails>(SignalPresenceStateDescriptor.Instance), nameof(SignalPresence));

			OnOff = new RemoteableComponent<bool>(this, model.GetStateDetails<BooleanStateDetails>(OnOffStateDescriptor.Instance), nameof(OnOff));

			CurrentInputPlaying = new RemoteComponent<CurrentInputPlayingEnum>(this, model.GetStateDetails<EnumerableStateDetails<CurrentInputPlayingEnum>>(InputPlayingStateDescriptor.Instance), nameof(CurrentInputPlaying));

			CurrentPresetNumber = new RemoteComponent<int>(this, model.GetStateDetails<DiscreteStateDetails>(DSP4PresetNumberStateDescriptor.Instance), nameof(CurrentPresetNumber));
			CurrentPresetName = new RemoteComponent<string>(this, model.GetStateDetails<StateDetails<string>>(DSP4CurrentPresetNameStateDescriptor.Instance), nameof(CurrentPresetName));
			CurrentPresetModified = new RemoteComponent<bool>(this, model.GetStateDetails<BooleanStateDetails>(DSP4PresetModifiedStateDescriptor.Instance), nameof(CurrentPresetModified));

			DSPLoad = new RemoteComponent<double>(this, model.GetStateDetails<DSP4LoadStateDetails>(DSP4LoadStateDescriptor.Instance), nameof(DSPLoad));
			DSPLoad.PropertyChanged += DSPLoad_PropertyChanged;
			// DSPLoadPeak reuses the DSP4LoadStateDescriptor state details of DSPLoad, so both
			// values are described by the same details.
			DSPLoadPeak = new RemoteComponent<double>(this, model.GetStateDetails<DSP4LoadStateDetails>(DSP4LoadStateDescriptor.Instance), nameof(DSPLoadPeak));

			SelectedInput = new RemoteComponent<double>(this, model.GetStateDetails<NumericalStateDetails>(DigitalInputAmplitudeStateDescriptor.Instance), nameof(SelectedInput));

			Touched = new RemoteComponent<KeyPressedEnum>(this, model.GetStateDetails<EnumerableStateDetails<KeyPressedEnum>>(DSP4KeyPressedStateDescriptor.Instance), nameof(Touched));

			V12Negative = new RemoteComponent<double>(this, model.GetStateDetails<NumericalStateDetails>(DSP4V12NegativeStateDescriptor.Instance), nameof(V12Negative));
			V12Positive = new RemoteComponent<double>(this, model.GetStateDetails<NumericalStateDetails>(DSP4V12PositiveStateDescriptor.Instance), nameof(V12Positive));
			VExt = new RemoteComponent<double>(this, model.GetStateDetails<NumericalStateDetails>(DSP4VExtStateDescriptor.Instance), nameof(VExt));

			ExternalInputGain = new RemoteComponent<double>(this, model.GetStateDetails<NumericalStateDetails>(DSP4ExternalInputGainStateDescriptor.Instance), nameof(ExternalInputGain));

			// The lock code components get empty change callbacks, so changing a code sends no
			// command from here. Only ChannelLockCode also gets an IsNotInitializing predicate and
			// a name.
			SourceLockCode = new RemoteableLockerComponent<ushort>(this, model.GetStateDetails<StateDetails<ushort>>(GeneralLockCodeStateDescriptor.Instance), (value) => { });
			OutputEqLockCode = new RemoteableLockerComponent<ushort>(this, model.GetStateDetails<StateDetails<ushort>>(OutputEqLockCodeStateDescriptor.Instance), (value) => { });
			ChannelLockCode = new RemoteableLockerComponent<ushort>(this, model.GetStateDetails<StateDetails<ushort>>(ChannelLockCodeStateDescriptor.Instance), (value) => { }, () => IsNotInitializing(), "channelLockCode");

			// The first callback applies a new routing value to the device, and the second runs on
			// a lock change and sends the source locking set. Example: routing set to X sends
			// SetSystemParametersData(A routing, B routing, X, digital mode, digital backup,
			// linear gain trim), with the other values taken from their editable states.
			InputRouting = new LockableRemoteableComponent.WithCommand<InputChannelSelectionEnum>(SourceLockCode, this, model.GetStateDetails<EnumerableStateDetails<InputChannelSelectionEnum>>(DSP4InputSelectionStateDescriptor.Instance), (value) =>
			{
				// Values that are applied while the entity is still initializing must not be sent
				// back to the device as commands.
				if (IsInitializing)
				{
					return;
				}

				// The gain trim is kept in dB and converted to a linear factor only for the
				// command; for example, 0 dB becomes 1.0. RefreshCurrentInput runs after the
				// command is invoked, using the new routing value.
				InvokeCommand(new SetSystemParametersData(ARoutingMode.EditableState, BRoutingMode.EditableState, value, DigitalMode.EditableState, DigitalBackup.EditableState, ConversionHelper.DbToLinear(DigitalGainTrim.EditableState)), invokeDelay: m_InvokeDelay);
				RefreshCurrentInput(value);
			},
			(value) =>
			{
				// The current source locking set is fetched first and only the routing entry is
				// replaced. This way, the locks on the other source parameters are sent again
				// unchanged.
				SourceLockingParametersCollection slpc = GetSourceLockingParameters();
				slpc.InputRouting = value;
				InvokeCommand(new SetSourceLocking(slpc, PresetNumberEnum.CurrentPreset), invokeDelay: m_InvokeDelay);
			});

			DigitalMode = new LockableRemoteableComponent.WithCommand<ReproductionModeEnum>(SourceLockCode, this, model.GetStateDetails<EnumerableStateDetails<ReproductionModeEnum>>(DSP4DigitalModeStateDescriptor.Instance), (value) =>
			{
				if (IsInitializing)
				{
					return;
				}

				// The argument order must match the other callbacks: A routing, B routing, input
				// routing, digital mode, digital backup, linear gain trim. Only the digital mode
				// slot takes the new value here.
				InvokeCommand(new SetSystemParametersData(ARoutingMode.EditableState, BRoutingMode.EditableState, InputRouting.EditableState, value, DigitalBackup.EditableState, ConversionHelper.DbToLinear(DigitalGainTrim.EditableState)), invokeDelay: m_InvokeDelay);
			},
			(value) =>
			{
				SourceLockingParametersCollection slpc = GetSourceLockingParameters();
				slpc.DigitalMode = value;
				InvokeCommand(new SetSourceLocking(slpc, PresetNumberEnum.CurrentPreset), invokeDelay: m_InvokeDelay);
			});

			DigitalGainTrim = new LockableRemoteableComponent.WithCommand<double>(SourceLockCode, this, model.GetStateDetails<NumericalChangeableStateDetails>(DSP4DigitalGainTrimStateDescriptor.Instance), (value) =>
			{
				if (IsInitializing)
				{
					return;
				}

				// Here the new trim value itself is the one converted from dB to linear. The other
				// five parameters come from their editable states.
				InvokeCommand(new SetSystemParametersData(ARoutingMode.EditableState, BRoutingMode.EditableState, InputRouting.EditableState, DigitalMode.EditableState, DigitalBackup.EditableState, ConversionHelper.DbToLinear(value)), invokeDelay: m_InvokeDelay);
			},
			(value) =>
			{
				SourceLockingParametersCollection slpc = GetSourceLockingParameters();
				slpc.DigitalGainTrim = value;
				InvokeCommand(new SetSourceLocking(slpc, PresetNumberEnum.CurrentPreset), invokeDelay: m_InvokeDelay);
			});

			DigitalBackup = new LockableRemoteableComponent.WithCommand<DigitalBackupEnum>(SourceLockCode, this, model.GetStateDetails<EnumerableStateDetails<DigitalBackupEnum>>(DSP4DigitalBackupStateDescriptor.Instance), (value) =>
			{
				if (IsInitializing)
				{
					return;
				}

				// The new backup value goes into the fifth slot; the routing and mode values are
				// read from their components' editable states.
				InvokeCommand(new SetSystemParametersData(ARoutingMode.EditableState, BRoutingMode.EditableState, InputRouting.EditableState, DigitalMode.EditableState, value, ConversionHelper.DbToLinear(DigitalGainTrim.EditableState)), invokeDelay: m_InvokeDelay);
			},
			(value) =>
			{
				SourceLockingParametersCollection slpc = GetSourceLockingParameters();
				slpc.DigitalBackup = value;
				InvokeCommand(new SetSourceLocking(slpc, PresetNumberEnum.CurrentPreset), invokeDelay: m_InvokeDelay);
			});

			ARoutingMode = new LockableRemoteableComponent.WithCommand<RoutingModeEnum>(SourceLockCode, this, model.GetStateDetails<EnumerableStateDetails<RoutingModeEnum>>(DSP4ARoutingModeStateDescriptor.Instance), (value) =>
			{
				if (IsInitializing)
				{
					return;
				}

				// The A routing value goes into the first argument slot.
				InvokeCommand(new SetSystemParametersData(value, BRoutingMode.EditableState, InputRouting.EditableState, DigitalMode.EditableState, DigitalBackup.EditableState, ConversionHelper.DbToLinear(DigitalGainTrim.EditableState)), invokeDelay: m_InvokeDelay);
			},
			(value) =>
			{
				SourceLockingParametersCollection slpc = GetSourceLockingParameters();
				// Only the A routing lock entry changes; the rest of the fetched locking set is
				// sent back as it was.
				slpc.ARoutingMode = value;
				InvokeCommand(new SetSourceLocking(slpc, PresetNumberEnum.CurrentPreset), invokeDelay: m_InvokeDelay);
			});

			// B routing is not lockable: it has no SourceLockCode and no lock callback. Its
			// callback has no IsInitializing check; instead, the IsNotInitializing predicate is
			// passed to the component.
			BRoutingMode = new RemoteableComponent.WithCommand<RoutingModeEnum>(this, model.GetStateDetails<EnumerableStateDetails<RoutingModeEnum>>(DSP4BRoutingModeStateDescriptor.Instance), (value) =>
			{
				InvokeCommand(new SetSystemParametersData(ARoutingMode.EditableState, value, InputRouting.EditableState, DigitalMode.EditableState, DigitalBackup.EditableState, ConversionHelper.DbToLinear(DigitalGainTrim.EditableState)), invokeDelay: m_InvokeDelay);
			}, () => IsNotInitializing(), "bRoutingMode");

			Ready = new RemoteComponent<bool>(this, model.GetStateDetails<BooleanStateDetails>(DSP4ReadyStateDescriptor.Instance), nameof(Ready));

			// Mute and polarity are sent as one command. The new mute value is paired with the
			// input equalizer's current polarity editable state, so the polarity is resent as it
			// is.
			Mute = new RemoteableComponent.WithCommand<bool>(this, model.GetStateDetails<BooleanStateDetails>(InputEqualizerMuteStateDescriptor.Instance), (value) =>
			{
				InvokeCommand(new SetInputMuteAndPolarity(value, InputEqualizer.PhaseReverse.EditableState), invokeDelay: m_InvokeDelay);
			}, () => IsNotInitializing(), "mute");
			// Mute_PropertyChanged is attached after Mute is constructed.
			Mute.PropertyChanged += Mute_PropertyChanged;

			PowerLed = new RemoteComponent<bool>(this, model.GetStateDetails<BooleanStateDetails>(PowerLedStateDescriptor.Instance), nameof(PowerLed));

			CurrentInput = new RemoteComponent<InputPlayingEnum>(this, model.GetStateDetails<EnumerableStateDetails<InputPlayingEnum>>(DSP4InputPlayingStateDescriptor.Instance), nameof(CurrentInput));
			// Whenever the device reports a different playing input, the remote amplitude state of
			// both channels of each digital input is reset. Amplitude readings received before the
			// switch are therefore not kept.
			CurrentInput.ExecuteOnRemoteStateChanged((s, e) =>
			{
				foreach (DigitalInput input in DigitalInputs)
				{
					input.Left.Amplitude.ResetRemoteState();
					input.Right.Amplitude.ResetRemoteState();
				}
			});

			// These components ask for synchronization when their editable state changes, but only
			// outside initialization. RemoteableName is not assigned in this method, so it must
			// already exist before this line runs.
			Mute.RequestSynchronizeOnEditableStateChanging(() => IsNotInitializing());
			InputRouting.RequestSynchronizeOnEditableStateChanging(() => IsNotInitializing());
			ARoutingMode.RequestSynchronizeOnEditableStateChanging(() => IsNotInitializing());
			BRoutingMode.RequestSynchronizeOnEditableStateChanging(() => IsNotInitializing());
			DigitalBackup.RequestSynchronizeOnEditableStateChanging(() => IsNotInitializing());
			DigitalGainTrim.RequestSynchronizeOnEditableStateChanging(() => IsNotInitializing());
			DigitalMode.RequestSynchronizeOnEditableStateChanging(() => IsNotInitializing());
			RemoteableName.RequestSynchronizeOnEditableStateChanging(() => IsNotInitializing());

			// The preset number handler is attached last, after all components above have been
			// assigned.
			CurrentPresetNumber.PropertyChanged += OnCurrentPresetNumberPropertyChanged;
		}
	}
}
