/*
 * Maps the shared Limiter behaviour onto the peak-limiter fields of a KDSP channel. The
 * Get...StateDetails overrides look up each value's metadata in the amplifier model by descriptor.
 * The OnResynchronize... overrides send one command per changed value, tagged with the channel's
 * DSP identifier, through the amplifier's InvokeCommandAndUpdateKDSPCounter.
 * OnUpdateChannelStatusOperation writes device-reported values into remote state, while
 * OnPopulatePresetParameters and OnImportParameters copy editable values to and from a
 * ChannelParametersCollection. Every override dereferences Channel.Module.Amplifier, so the
 * limiter must already be attached to a channel whose module has an amplifier when these methods
 * run.
 */
using DalroVio.Audio.Common.Commands.KDSP.Channel.PeakLimiter;
using DalroVio.Audio.Common.KDSP;
using DalroVio.Audio.Common.Operations.KDSP;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Entities;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Models.KDSPSeries
{
	public sealed class PeakLimiter : Limiter
	{
		#region Construction
		internal PeakLimiter()
		{

		}
		#endregion

		#region Methods
		#region Protected
		protected override BooleanStateDetails GetEnableStateDetails()
		{
			// This is a direct cast, so a model that does not implement IComponentAwareEntityModel
			// throws InvalidCastException here rather than returning null.
			return ((IComponentAwareEntityModel)this.Channel.Module.Amplifier.Model).GetStateDetails<BooleanStateDetails>(PeakLimiterEnableStateDescriptor.Instance);
		}

		protected override NumericalChangeableStateDetails GetThresholdStateDetails()
		{
			return ((IComponentAwareEntityModel)this.Channel.Module.Amplifier.Model).GetStateDetails<NumericalChangeableStateDetails>(PeakLimiterThresholdStateDescriptor.Instance);
		}

		protected override NumericalChangeableStateDetails GetAttackTimeStateDetails()
		{
			return ((IComponentAwareEntityModel)this.Channel.Module.Amplifier.Model).GetStateDetails<NumericalChangeableStateDetails>(PeakLimiterAttackTimeStateDescriptor.Instance);
		}

		protected override NumericalChangeableStateDetails GetDecayTimeStateDetails()
		{
			return ((IComponentAwareEntityModel)this.Channel.Module.Amplifier.Model).GetStateDetails<NumericalChangeableStateDetails>(PeakLimiterDecayTimeStateDescriptor.Instance);
		}

		protected override EnumerableStateDetails<LockingType> GetLockingStateDetails()
		{
			return ((IComponentAwareEntityModel)this.Channel.Module.Amplifier.Model).GetStateDetails<EnumerableStateDetails<LockingType>>(PeakLimiterLockingStateDescriptor.Instance);
		}

		protected override void OnPopulatePresetParameters(ChannelParametersCollection collection)
		{
			// Presets take the editable values, the ones the user sets, rather than the last
			// values the device reported.
			collection.IsPeakLimiterEnabled = this.Enable.EditableState;
			collection.PeakLimiter.Threshold = this.Threshold.EditableState;
			collection.PeakLimiter.AttackTime = this.AttackTime.EditableState;
			collection.PeakLimiter.DecayTime = this.DecayTime.EditableState;
			collection.Locking.PeakLimiter = this.Locking.EditableState;
		}

		protected override string GetContainerName()
		{
			return "Peak limiter";
		}

		protected override string GetContainerDescription()
		{
			return "The state of the peak limiter";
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
			// The whole channel locking set is fetched and only the peak-limiter entry is
			// replaced. SetChannelLocking then resends every entry, so the others go out again
			// with their current values.
			var collection = this.Channel._GetChannelLockingParameters();

			collection.PeakLimiter = value;

			((KDSPAmplifier)this.Channel.Module.Amplifier).InvokeCommandAndUpdateKDSPCounter(new Common.Commands.PresetLocking.KDSP.SetChannelLocking
				(
					this.Channel._GetDSPIdentifier(),
					collection
				));
		}

		protected override bool OnUpdateChannelStatusOperation(UpdateChannelStatus operation)
		{
			// These values come from the device, so they update remote state only;
			// OnImportParameters is the path that changes editable values.
			this.SetEnableRemoteState(operation.Parameters.IsPeakLimiterEnabled);
			this.SetThresholdRemoteState(operation.Parameters.PeakLimiter.Threshold);
			this.SetAttackTimeRemoteState(operation.Parameters.PeakLimiter.AttackTime);
			this.SetDecayTimeRemoteState(operation.Parameters.PeakLimiter.DecayTime);
			this.SetLockingRemoteState(operation.Parameters.Locking.PeakLimiter);

			// Returns true unconditionally, since every field is applied regardless of its value.
			return true;
		}

		protected override void OnImportParameters(ChannelParametersCollection collection)
		{
			// This is the inverse of OnPopulatePresetParameters: each field read here is one that
			// method writes.
			this.Enable.EditableState = collection.IsPeakLimiterEnabled;
			this.Threshold.EditableState = collection.PeakLimiter.Threshold;
			this.AttackTime.EditableState = collection.PeakLimiter.AttackTime;
			this.DecayTime.EditableState = collection.PeakLimiter.DecayTime;
			this.Locking.EditableState = collection.Locking.PeakLimiter;
		}
		#endregion
		#endregion
	}
}
