/*
 * Extends the shared Limiter behaviour with two extra device settings, Mode and SoftKneeEnable,
 * which InitializeComponents creates after the base setup. Both settings travel in one SetMode
 * command, so changing either one resends both, taking the other value from its current editable
 * state. Their metadata depends on the amplifier's SupportsEnhancedPowerLimiterFeatures flag.
 * UpdateFirmwareRelatedStateDetails chooses between the enhanced and legacy descriptors during
 * initialization and again each time that property changes. The two extra values also pass through
 * presets, device status updates, remote-state realignment, link-down handling and a versioned
 * status registry written by GetStatus and read back by SetStatus.
 */
using DalroVio.Audio.Common.Commands.KDSP.Channel.PowerLimiter;
using DalroVio.Audio.Common.KDSP;
using DalroVio.Audio.Common.Operations.KDSP;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.BaseImplementations;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Extensions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using IComponent = DalroVio.Entities.Components.IComponent;

namespace DalroVio.Audio.Models.KDSPSeries
{
	public sealed class PowerLimiter : Limiter
	{
		#region Generic
		#region Properties
		/// <summary>
		/// Stays null until InitializeComponents assigns it, so members that read Mode or
		/// SoftKneeEnable depend on that call having run.
		/// </summary>
		public RemoteableComponent.WithCommand<PowerLimiterMode> Mode { get; private set; }

		public RemoteableComponent.WithCommand<bool> SoftKneeEnable { get; private set; }
		#endregion
		#endregion

		#region Construction
		internal PowerLimiter()
		{

		}
		#endregion

		#region Methods
		#region Protected
		protected override string GetContainerName()
		{
			return "Power limiter";
		}

		protected override string GetContainerDescription()
		{
			return "The state of the power limiter";
		}

		/// <summary>
		/// Lets the iterator below yield the base components without using base inside the iterator
		/// body itself.
		/// </summary>
		private IEnumerable<IComponent> GetBaseComponents()
		{
			return base.GetComponents();
		}

		/// <summary>
		/// The base limiter's components are yielded first, with the two power-limiter components
		/// appended after them.
		/// </summary>
		protected override IEnumerable<IComponent> GetComponents()
		{
			foreach (var component in this.GetBaseComponents())
			{
				yield return component;
			}

			yield return this.Mode;
			yield return this.SoftKneeEnable;
		}

		protected override void InitializeComponents()
		{
			// The base components are set up first; the two extra components are created
			// afterwards from the same amplifier model.
			base.InitializeComponents();

			var model = (IComponentAwareEntityModel)this.Channel.Module.Amplifier.Model;

			// The callback reads SoftKneeEnable when it is invoked, not when it is created, so it
			// sees the component assigned just below. It sends the new mode together with the
			// current soft-knee setting.
			this.Mode = new RemoteableComponent.WithCommand<PowerLimiterMode>
				(
					this,
					model.GetStateDetails<EnumerableStateDetails<PowerLimiterMode>>(PowerLimiterModeStateDescriptor.Instance),
					value =>
					{
						((KDSPAmplifier)this.Channel.Module.Amplifier).InvokeCommandAndUpdateKDSPCounter(new SetMode(this.Channel._GetDSPIdentifier(), value, this.SoftKneeEnable.EditableState));
					},
					this.IsNotInitializing,
					"Power limter mode"
				);

			// This callback mirrors the one for Mode: the new soft-knee value is sent together
			// with the current editable mode in the same SetMode command.
			this.SoftKneeEnable = new RemoteableComponent.WithCommand<bool>
				(
					this,
					model.GetStateDetails<BooleanStateDetails>(PowerLimiterSoftKneeEnableStateDescriptor.Instance),
					value =>
					{
						((KDSPAmplifier)this.Channel.Module.Amplifier).InvokeCommandAndUpdateKDSPCounter(new SetMode(this.Channel._GetDSPIdentifier(), this.Mode.EditableState, value));
					},
					this.IsNotInitializing,
					"Power limter soft knee"
				);

			this.Mode.RequestSynchronizeOnEditableStateChanging(this.IsNotInitializing);
			this.SoftKneeEnable.RequestSynchronizeOnEditableStateChanging(this.IsNotInitializing);

			// The state details assigned above come from the enhanced descriptors. This call
			// replaces them with the legacy ones when the amplifier does not report enhanced
			// support.
			this.UpdateFirmwareRelatedStateDetails();

			// Subscribing here lets a later change of the amplifier's enhanced-feature flag swap
			// the descriptors again after initialization.
			this.Channel.Module.Amplifier.PropertyChanged += this.OnAmplifierPropertyChanged;
		}

		private void OnAmplifierPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only a change to the enhanced-feature flag matters here; notifications for every
			// other property are ignored.
			if (e.PropertyName.Equals(nameof(KDSPAmplifier.SupportsEnhancedPowerLimiterFeatures)))
			{
				this.UpdateFirmwareRelatedStateDetails();
			}
		}

		private void UpdateFirmwareRelatedStateDetails()
		{
			var model = (IComponentAwareEntityModel)this.Channel.Module.Amplifier.Model;

			// The early return keeps the enhanced and legacy descriptor pairs mutually exclusive;
			// exactly one pair is applied per call.
			if (((KDSPAmplifier)this.Channel.Module.Amplifier).SupportsEnhancedPowerLimiterFeatures)
			{
				this.Mode.UpdateStateDetails(model.GetStateDetails<EnumerableStateDetails<PowerLimiterMode>>(PowerLimiterModeStateDescriptor.Instance));
				this.SoftKneeEnable.UpdateStateDetails(model.GetStateDetails<BooleanStateDetails>(PowerLimiterSoftKneeEnableStateDescriptor.Instance));

				return;
			}

			this.Mode.UpdateStateDetails(model.GetStateDetails<EnumerableStateDetails<PowerLimiterMode>>(LegacyPowerLimiterModeStateDescriptor.Instance));
			this.SoftKneeEnable.UpdateStateDetails(model.GetStateDetails<BooleanStateDetails>(LegacyPowerLimiterSoftKneeEnableStateDescriptor.Instance));
		}

		protected override BooleanStateDetails GetEnableStateDetails()
		{
			return ((IComponentAwareEntityModel)this.Channel.Module.Amplifier.Model).GetStateDetails<BooleanStateDetails>(PowerLimiterEnableStateDescriptor.Instance);
		}

		protected override NumericalChangeableStateDetails GetThresholdStateDetails()
		{
			return ((IComponentAwareEntityModel)this.Channel.Module.Amplifier.Model).GetStateDetails<NumericalChangeableStateDetails>(PowerLimiterThresholdStateDescriptor.Instance);
		}

		protected override NumericalChangeableStateDetails GetAttackTimeStateDetails()
		{
			return ((IComponentAwareEntityModel)this.Channel.Module.Amplifier.Model).GetStateDetails<NumericalChangeableStateDetails>(PowerLimiterAttackTimeStateDescriptor.Instance);
		}

		protected override NumericalChangeableStateDetails GetDecayTimeStateDetails()
		{
			return ((IComponentAwareEntityModel)this.Channel.Module.Amplifier.Model).GetStateDetails<NumericalChangeableStateDetails>(PowerLimiterDecayTimeStateDescriptor.Instance);
		}

		protected override EnumerableStateDetails<LockingType> GetLockingStateDetails()
		{
			return ((IComponentAwareEntityModel)this.Channel.Module.Amplifier.Model).GetStateDetails<EnumerableStateDetails<LockingType>>(PowerLimiterLockingStateDescriptor.Instance);
		}

		protected override void OnPopulatePresetParameters(ChannelParametersCollection collection)
		{
			collection.IsPowerLimiterEnabled = this.Enable.EditableState;
			collection.PowerLimiter.Threshold = this.Threshold.EditableState;
			collection.PowerLimiter.AttackTime = this.AttackTime.EditableState;
			collection.PowerLimiter.DecayTime = this.DecayTime.EditableState;
			// The preset stores the mode and soft-knee values in their own fields, separate from
			// the PowerLimiter sub-collection.
			collection.PowerLimiterMode = this.Mode.EditableState;
			collection.IsPowerLimiterSoftKneeEnabled = this.SoftKneeEnable.EditableState;
			collection.Locking.PowerLimiter = this.Locking.EditableState;
		}

		protected override void RealignRemoteStateFromEditableState()
		{
			// The base call realigns the base components; the two extra components are then
			// realigned the same way, with editable state copied into remote state.
			base.RealignRemoteStateFromEditableState();

			this.Mode.UpdateRemoteState(this.Mode.EditableState);
			this.SoftKneeEnable.UpdateRemoteState(this.SoftKneeEnable.EditableState);
		}

		public override BaseStatus GetStatus(StatusOperation operation)
		{
			var status = base.GetStatus(operation);

			// The version number tells SetStatus which layout it is reading. Mode is stored as a
			// byte and soft knee as a bool.
			status.Registry["version"] = 2;
			status.Registry[nameof(this.Mode)] = (byte)this.Mode.EditableState;
			status.Registry["SoftKnee"] = this.SoftKneeEnable.EditableState;

			return status;
		}

		public override void SetStatus(BaseStatus status, StatusOperation operation)
		{
			base.SetStatus(status, operation);

			// The version stays 0 when the key is missing or its value is not an int, and that
			// case selects the oldest layout below.
			var version = 0;
			{
				if (status.Registry.TryGetValue("version", out var valueAsObject))
				{
					if (valueAsObject is int value)
					{
						version = value;
					}
				}
			}

			// Worked example: the registry {version: 2, Mode: (byte)1, SoftKnee: true} sets Mode
			// to (PowerLimiterMode)1 and turns soft knee on. With version 1 only Mode is read and
			// soft knee keeps its current value. In every case, a value of an unexpected type is
			// skipped and the current state is kept.
			if (version > 0)
			{
				if (status.Registry.TryGetValue(nameof(this.Mode), out var valueAsObject))
				{
					if (valueAsObject is byte value)
					{
						this.Mode.EditableState = (PowerLimiterMode)value;
					}
				}

				if (version > 1)
				{
					if (status.Registry.TryGetValue("SoftKnee", out valueAsObject))
					{
						if (valueAsObject is bool value)
						{
							this.SoftKneeEnable.EditableState = value;
						}
					}
				}
			}
			else
			{
				// Without a version, Mode is expected to be stored as the enum value itself rather
				// than as a byte.
				if (status.Registry.TryGetValue(nameof(this.Mode), out var valueAsObject))
				{
					if (valueAsObject is PowerLimiterMode value)
					{
						this.Mode.EditableState = value;
					}
				}
			}
		}

		protected override void OnResynchronizeEnable(bool value)
		{
			((KDSPAmplifier)this.Channel.Module.Amplifier).InvokeCommandAndUpdateKDSPCounter(new SetEnable(this.Channel._GetDSPIdentifier(), value));
		}

		protected override void OnResynchronizeThreshold(double value)
		{
			((KDSPAmplifier)this.Channel.Module.Amplifier).InvokeCommandAndUpdateKDSPCounter(new SetThreshold(this.Channel._GetDSPIdentifier(), value));
		}

		protected override void OnResynchronizeAttackTime(double value)
		{
			((KDSPAmplifier)this.Channel.Module.Amplifier).InvokeCommandAndUpdateKDSPCounter(new SetAttackTime(this.Channel._GetDSPIdentifier(), value));
		}

		protected override void OnResynchronizeDecayTime(double value)
		{
			((KDSPAmplifier)this.Channel.Module.Amplifier).InvokeCommandAndUpdateKDSPCounter(new SetDecayTime(this.Channel._GetDSPIdentifier(), value));
		}

		protected override void OnResynchronizeLocking(LockingType value)
		{
			// Same read-modify-send pattern as in the peak limiter: only the power-limiter entry
			// changes, and the full locking set is resent.
			var collection = this.Channel._GetChannelLockingParameters();

			collection.PowerLimiter = value;

			((KDSPAmplifier)this.Channel.Module.Amplifier).InvokeCommandAndUpdateKDSPCounter(new Common.Commands.PresetLocking.KDSP.SetChannelLocking
				(
					this.Channel._GetDSPIdentifier(),
					collection
				));
		}

		protected override bool OnUpdateChannelStatusOperation(UpdateChannelStatus operation)
		{
			this.SetEnableRemoteState(operation.Parameters.IsPowerLimiterEnabled);
			this.SetThresholdRemoteState(operation.Parameters.PowerLimiter.Threshold);
			this.SetAttackTimeRemoteState(operation.Parameters.PowerLimiter.AttackTime);
			this.SetDecayTimeRemoteState(operation.Parameters.PowerLimiter.DecayTime);
			// The two extra components take the device values directly through UpdateRemoteState,
			// alongside the base setters used for the shared fields.
			this.Mode.UpdateRemoteState(operation.Parameters.PowerLimiterMode);
			this.SoftKneeEnable.UpdateRemoteState(operation.Parameters.IsPowerLimiterSoftKneeEnabled);
			this.SetLockingRemoteState(operation.Parameters.Locking.PowerLimiter);

			return true;
		}

		protected override void OnImportParameters(ChannelParametersCollection collection)
		{
			this.Enable.EditableState = collection.IsPowerLimiterEnabled;
			this.Threshold.EditableState = collection.PowerLimiter.Threshold;
			this.AttackTime.EditableState = collection.PowerLimiter.AttackTime;
			this.DecayTime.EditableState = collection.PowerLimiter.DecayTime;
			this.Mode.EditableState = collection.PowerLimiterMode;
			this.SoftKneeEnable.EditableState = collection.IsPowerLimiterSoftKneeEnabled;
			// Import covers the same seven values that OnPopulatePresetParameters writes, so a
			// preset round-trip restores both mode and soft knee.
			this.Locking.EditableState = collection.Locking.PowerLimiter;
		}

		protected override void OnLinkDown()
		{
			// After the base handling, the remote state of the two extra components is invalidated
			// as well.
			base.OnLinkDown();

			this.Mode.InvalidateRemoteState();
			this.SoftKneeEnable.InvalidateRemoteState();
		}
		#endregion
		#endregion
	}
}
