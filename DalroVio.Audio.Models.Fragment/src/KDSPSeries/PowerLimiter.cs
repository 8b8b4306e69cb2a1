/*
 * Models one channel's power limiter on a KDSP amplifier. It extends the base limiter with a mode,
 * a soft-knee switch and two local link settings. Mode and soft knee travel to the device together
 * in one SetMode command, so each command callback reads the other component's editable state. The
 * state details for those two are switched between enhanced and legacy descriptors whenever the
 * amplifier reports a change in SupportsEnhancedPowerLimiterFeatures. Values arrive from device
 * status updates and preset imports, go out to preset collections, and persist through a versioned
 * status registry.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Commands.KDSP.Channel.PowerLimiter;
using DalroVio.Audio.Common.Commands.PresetLocking.KDSP;
using DalroVio.Audio.Common.KDSP;
using DalroVio.Audio.Common.Operations.KDSP;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.BaseImplementations;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Extensions;
using DalroVio.Extensions;
using IComponent = DalroVio.Entities.Components.IComponent;

namespace DalroVio.Audio.Models.KDSPSeries;

public sealed class PowerLimiter : Limiter
{
	/// <summary>
	/// Mode and SoftKneeEnable have remote state and commands. IsLinked and LinkMultiplier are
	/// plain editable components that this class never sends to the device and only keeps in the
	/// status registry.
	/// </summary>
	public RemoteableComponent.WithCommand<PowerLimiterMode> Mode { get; private set; }
	public RemoteableComponent.WithCommand<bool> SoftKneeEnable { get; private set; }
	public EditableComponent<bool> IsLinked { get; private set; }
	public EditableComponent<double> LinkMultiplier { get; private set; }

	internal PowerLimiter()
	{
	}

	protected override string GetContainerName() => "Power limiter";

	protected override string GetContainerDescription() => "The state of the power limiter";
		
	/// <summary>
	/// Wraps the base call so the iterator below calls a normal method instead of reaching base
	/// from inside the iterator.
	/// </summary>
	private IEnumerable<IComponent> GetBaseComponents() => base.GetComponents();

	/// <summary>
	/// Yields the base components first, then the four added here. The added properties stay null
	/// until InitializeComponents has run.
	/// </summary>
	protected override IEnumerable<IComponent> GetComponents()
	{
		foreach (var component in GetBaseComponents())
		{
			yield return component;
		}
		yield return Mode;
		yield return SoftKneeEnable;
		yield return LinkMultiplier;
		yield return IsLinked;
	}

	protected override void InitializeComponents()
	{
		base.InitializeComponents();

		// The details given at construction are the enhanced descriptors.
		// UpdateFirmwareRelatedStateDetails, called at the end of this method, may swap them for
		// the legacy ones.
		var model = Channel.Module.Amplifier.Model as IComponentAwareEntityModel;
			
		// The callback sends the current soft-knee value along with the new mode. SoftKneeEnable
		// is assigned after Mode, but the callback only reads it when a command is invoked.
		Mode = new(
			parent: this,
			stateDetails: model.GetStateDetails<EnumerableStateDetails<PowerLimiterMode>>(PowerLimiterModeStateDescriptor.Instance),
			commandInvokeCallback: value =>
			{
				Channel.Module.Amplifier.InvokeCommandAndUpdateKDSPCounter(new SetMode(Channel._GetDSPIdentifier(), value, SoftKneeEnable.EditableState));
			},
			isNotInitializingHandler: IsNotInitializing,
			name: "Power limter mode"
		);

		SoftKneeEnable = new(
			parent: this,
			stateDetails: model.GetStateDetails<BooleanStateDetails>(PowerLimiterSoftKneeEnableStateDescriptor.Instance),
			commandInvokeCallback: value =>
			{
				// A soft-knee change resends the current editable mode, because the device takes
				// both values in the same SetMode command.
				Channel.Module.Amplifier.InvokeCommandAndUpdateKDSPCounter(new SetMode(Channel._GetDSPIdentifier(), Mode.EditableState, value));
			},
			isNotInitializingHandler: IsNotInitializing,
			name: "Power limter soft knee"
		);
			
		// Defaults are false and 16.0. These two have no remote counterpart, so they are never
		// invalidated or realigned.
		IsLinked = new(
			parent: this, 
			stateDetails: new StateDetails<bool>(false)
		) { Name = "IsLinked" };
		LinkMultiplier = new(
			parent: this, 
			stateDetails: new StateDetails<double>(16.0)
		) { Name = "LinkMultiplier" };
			
		// Changes to the editable state trigger synchronization with the device, except while
		// IsNotInitializing reports initialization in progress.
		Mode.RequestSynchronizeOnEditableStateChanging(isNotInitializingHandler: IsNotInitializing);
		SoftKneeEnable.RequestSynchronizeOnEditableStateChanging(isNotInitializingHandler: IsNotInitializing);
		// This must follow the creation of both Mode and SoftKneeEnable, since it updates the
		// state details of both.
		UpdateFirmwareRelatedStateDetails();
		Channel.Module.Amplifier.PropertyChanged += OnAmplifierPropertyChanged;
	}

	private void OnAmplifierPropertyChanged(object? sender, PropertyChangedEventArgs e)
	{
		// Only this property name triggers a re-evaluation. Every other amplifier property change
		// is ignored.
		if (e.PropertyName.Equals("SupportsEnhancedPowerLimiterFeatures"))
		{
			UpdateFirmwareRelatedStateDetails();
		}
	}

	private void UpdateFirmwareRelatedStateDetails()
	{
		var model = Channel.Module.Amplifier.Model as IComponentAwareEntityModel;
		// Mode and SoftKneeEnable always switch together, so both use either the enhanced pair or
		// the legacy pair.
		if (Channel.Module.Amplifier.SupportsEnhancedPowerLimiterFeatures)
		{
			Mode.UpdateStateDetails(model.GetStateDetails<EnumerableStateDetails<PowerLimiterMode>>(PowerLimiterModeStateDescriptor.Instance));
			SoftKneeEnable.UpdateStateDetails(model.GetStateDetails<BooleanStateDetails>(PowerLimiterSoftKneeEnableStateDescriptor.Instance));
		}
		else
		{
			Mode.UpdateStateDetails(model.GetStateDetails<EnumerableStateDetails<PowerLimiterMode>>(LegacyPowerLimiterModeStateDescriptor.Instance));
			SoftKneeEnable.UpdateStateDetails(model.GetStateDetails<BooleanStateDetails>(LegacyPowerLimiterSoftKneeEnableStateDescriptor.Instance));
		}
	}

	/// <summary>
	/// These getters supply the base limiter's Enable, Threshold, AttackTime, DecayTime and Locking
	/// components with power-limiter-specific descriptors from the amplifier model.
	/// </summary>
	protected override BooleanStateDetails GetEnableStateDetails() => (Channel.Module.Amplifier.Model as IComponentAwareEntityModel).GetStateDetails<BooleanStateDetails>(PowerLimiterEnableStateDescriptor.Instance);
	protected override NumericalChangeableStateDetails GetThresholdStateDetails() => (Channel.Module.Amplifier.Model as IComponentAwareEntityModel).GetStateDetails<NumericalChangeableStateDetails>(PowerLimiterThresholdStateDescriptor.Instance);
	protected override NumericalChangeableStateDetails GetAttackTimeStateDetails() => (Channel.Module.Amplifier.Model as IComponentAwareEntityModel).GetStateDetails<NumericalChangeableStateDetails>(PowerLimiterAttackTimeStateDescriptor.Instance);
	protected override NumericalChangeableStateDetails GetDecayTimeStateDetails() => (Channel.Module.Amplifier.Model as IComponentAwareEntityModel).GetStateDetails<NumericalChangeableStateDetails>(PowerLimiterDecayTimeStateDescriptor.Instance);
	protected override EnumerableStateDetails<LockingType> GetLockingStateDetails() => (Channel.Module.Amplifier.Model as IComponentAwareEntityModel).GetStateDetails<EnumerableStateDetails<LockingType>>(PowerLimiterLockingStateDescriptor.Instance);

	/// <summary>
	/// Writes editable, not remote, values. IsLinked and LinkMultiplier are not part of the preset
	/// collection.
	/// </summary>
	protected override void OnPopulatePresetParameters(ChannelParametersCollection collection)
	{
		collection.IsPowerLimiterEnabled = Enable.EditableState;
		collection.PowerLimiter.Threshold = Threshold.EditableState;
		collection.PowerLimiter.AttackTime = AttackTime.EditableState;
		collection.PowerLimiter.DecayTime = DecayTime.EditableState;
			
		collection.PowerLimiterMode = Mode.EditableState;
		collection.IsPowerLimiterSoftKneeEnabled = SoftKneeEnable.EditableState;

		collection.Locking.PowerLimiter = Locking.EditableState;
	}

	protected override void RealignRemoteStateFromEditableState()
	{
		base.RealignRemoteStateFromEditableState();

		// Once the base has realigned its own components, copying editable to remote marks mode
		// and soft knee as already matching the device.
		Mode.UpdateRemoteState(Mode.EditableState);
		SoftKneeEnable.UpdateRemoteState(SoftKneeEnable.EditableState);
	}

	public override BaseStatus GetStatus(StatusOperation operation)
	{
		var status = base.GetStatus(operation);

		// Version 2
		status.Registry["version"] = 2;
		// Mode is stored as a byte here. SetStatus reads a byte only when the version is at least
		// 1.
		status.Registry["Mode"] = (byte) Mode.EditableState;
		status.Registry["SoftKnee"] = SoftKneeEnable.EditableState;
			
		status.Registry["IsLinked"] = IsLinked.EditableState;
		status.Registry["LinkMultiplier"] = LinkMultiplier.EditableState;

		return status;
	}

	public override void SetStatus(BaseStatus status, StatusOperation operation)
	{
		base.SetStatus(status, operation);

		// A missing or non-int version counts as 0. With version 2, Mode, SoftKnee and both link
		// values are read. With version 1, only the Mode byte is read. With no version, Mode is
		// expected as a PowerLimiterMode value, not a byte.
		var version = 0;
		if (status.Registry.TryGetValue("version", out var value) && value is int i)
		{
			version = i;
		}

		if (version > 0)
		{
			// A Mode entry of another type is ignored, and the current mode is kept.
			if (status.Registry.TryGetValue("Mode", out value) && value is byte mode)
			{
				Mode.EditableState = (PowerLimiterMode)mode;
			}

			if (version > 1)
			{
				if (status.Registry.TryGetValue("SoftKnee", out value) && value is bool b)
				{
					SoftKneeEnable.EditableState = b;
				}
					
				// When the registry has no typed IsLinked entry, the legacy helper is tried. If
				// neither yields a value, the current state is kept. The same pattern is used for
				// LinkMultiplier below.
				if (!status.Registry.TryGetValue("IsLinked", out bool isLinked))
				{
					if (LegacyPawHelper.TryRetrieveValue<PowerLimiter, bool>(this, "IsLinked", out var legacyIsLinked))
					{
						IsLinked.EditableState = legacyIsLinked;
					}
				}
				else
				{
					IsLinked.EditableState = isLinked;
				}

				if (!status.Registry.TryGetValue("LinkMultiplier", out double linkMultiplier))
				{
					if (LegacyPawHelper.TryRetrieveValue<PowerLimiter, double>(this, "LinkMultiplier", out var legacyLinkMultiplier))
					{
						LinkMultiplier.EditableState = legacyLinkMultiplier;
					}
				}
				else
				{
					LinkMultiplier.EditableState = linkMultiplier;
				}
			}
		}
		else
		{
			// Unversioned statuses stored the enum itself, so this branch matches PowerLimiterMode
			// directly.
			if (status.Registry.TryGetValue("Mode", out value) && value is PowerLimiterMode mode)
			{
				Mode.EditableState = mode;
			}
		}
	}

	/// <summary>
	/// Each resync sends one single-parameter command addressed by the channel's DSP identifier,
	/// through the call that also updates the KDSP counter.
	/// </summary>
	protected override void OnResynchronizeEnable(bool value) => Channel.Module.Amplifier.InvokeCommandAndUpdateKDSPCounter(new SetEnable(Channel._GetDSPIdentifier(), value));
		
	protected override void OnResynchronizeThreshold(double value) => Channel.Module.Amplifier.InvokeCommandAndUpdateKDSPCounter(new SetThreshold(Channel._GetDSPIdentifier(), value));
		
	protected override void OnResynchronizeAttackTime(double value) => Channel.Module.Amplifier.InvokeCommandAndUpdateKDSPCounter(new SetAttackTime(Channel._GetDSPIdentifier(), value));
		
	protected override void OnResynchronizeDecayTime(double value) => Channel.Module.Amplifier.InvokeCommandAndUpdateKDSPCounter(new SetDecayTime(Channel._GetDSPIdentifier(), value));
		
	protected override void OnResynchronizeLocking(LockingType value)
	{
		// The locking command carries the whole channel locking set. The current parameters are
		// fetched and only the power-limiter entry is replaced, which leaves the other locks as
		// they were.
		var parameters = Channel._GetChannelLockingParameters();
		parameters.PowerLimiter = value;
		Channel.Module.Amplifier.InvokeCommandAndUpdateKDSPCounter(new SetChannelLocking(Channel._GetDSPIdentifier(), parameters));
	}

	/// <summary>
	/// Applies the device-reported values as remote state, leaving editable state to the
	/// components. It returns true unconditionally.
	/// </summary>
	protected override bool OnUpdateChannelStatusOperation(UpdateChannelStatus operation)
	{
		SetEnableRemoteState(operation.Parameters.IsPowerLimiterEnabled);
		SetThresholdRemoteState(operation.Parameters.PowerLimiter.Threshold);
		SetAttackTimeRemoteState(operation.Parameters.PowerLimiter.AttackTime);
		SetDecayTimeRemoteState(operation.Parameters.PowerLimiter.DecayTime);
		Mode.UpdateRemoteState(operation.Parameters.PowerLimiterMode);
		SoftKneeEnable.UpdateRemoteState(operation.Parameters.IsPowerLimiterSoftKneeEnabled);
		SetLockingRemoteState(operation.Parameters.Locking.PowerLimiter);

		return true;
	}


	/// <summary>
	/// Import sets editable states only. The link settings are left untouched because the
	/// collection does not carry them.
	/// </summary>
	protected override void OnImportParameters(ChannelParametersCollection collection)
	{
		Enable.EditableState = collection.IsPowerLimiterEnabled;
		Threshold.EditableState = collection.PowerLimiter.Threshold;
		AttackTime.EditableState = collection.PowerLimiter.AttackTime;
		DecayTime.EditableState = collection.PowerLimiter.DecayTime;

		Mode.EditableState = collection.PowerLimiterMode;
		SoftKneeEnable.EditableState = collection.IsPowerLimiterSoftKneeEnabled;

		Locking.EditableState = collection.Locking.PowerLimiter;
	}

	/// <summary>
	/// After the base has handled its own components, the remote values for mode and soft knee are
	/// marked unknown until the device reports them again.
	/// </summary>
	protected override void OnLinkDown()
	{
		base.OnLinkDown();

		Mode.InvalidateRemoteState();
		SoftKneeEnable.InvalidateRemoteState();
	}
}
