/*
 * Keeps the impedance measurement state of one DSP4 channel as four remote components: sample
 * count, frequencies, modules and phases. Construction needs a parent chain that reaches an entity
 * whose model supports components, and each component takes its state details from that model.
 * Each update handler writes a value only when the operation's channel equals this channel's
 * index. The reset and link-down methods act on all four components together.
 */
namespace DalroVio.Audio.Models.DSP4
{
	using System;
	using System.Collections.Generic;
	using DalroVio.Audio.Common.DSP4.Operations.Output;
	using DalroVio.Audio.Components.Details;
	using DalroVio.Audio.Models.DSP4.Components.Descriptors;
	using DalroVio.Audio.Models.DSP4.Components.Details;
	using DalroVio.Audio.Entities.Features;
	using DalroVio.Entities;
	using DalroVio.Entities.Components;
	using DalroVio.Entities.Components.Base;
	using DalroVio.Entities.Extensions;

	public class ImpedenceController : FeatureableComponentContainer
	{
		#region public ..		//-------------------------------------------------------

		public RemoteComponent<int> NumberOfSamples { get; private set; }
		public RemoteComponent<IEnumerable<double>> Frequencies { get; private set; }
		public RemoteComponent<IEnumerable<double>> Modules { get; private set; }
		public RemoteComponent<IEnumerable<double>> Phases { get; private set; }
		public IComponentContainer Parent { get; private set; }
		#endregion

		/// <summary>
		/// The cast throws InvalidCastException if Parent is not a DSP4Channel, so the handlers
		/// below need that kind of parent.
		/// </summary>
		private DSP4Channel Channel { get { return (DSP4Channel)Parent; } }

		public ImpedenceController(IComponentContainer parent)
		{
			if (parent == null) throw new ArgumentOutOfRangeException("parent");
			// Parent must be set before InitializeComponents, which searches upward from this
			// container for an entity.
			Parent = parent;
			InitializeComponents();
		}

		/// <summary>
		/// Only NumberOfSamples is yielded as a child component; the three collection components
		/// are created but not listed here.
		/// </summary>
		protected override IEnumerable<IComponent> GetComponents() { yield return NumberOfSamples; }
		protected override string GetContainerDescription() { return "ImpedenceController Board"; }
		protected override string GetContainerName() { return "ImpedenceController"; }
		protected override IComponentContainer GetParent() { return Parent; }

		#region private ..			 		//-------------------------------------------------------
		private void InitializeComponents()
		{
			// Finds the nearest container in the parent chain that is an IEntity. Construction
			// fails without one, or if its model lacks component support.
			IEntity entity = this.ParentOrDefault<IComponentContainer>(x => x is IEntity) as IEntity;
			if (entity == null) throw new InvalidOperationException("The ImpedenceController requires a parent entity");

			IComponentAwareEntityModel sm = entity.Model as IComponentAwareEntityModel;
			if (sm == null) throw new InvalidOperationException("The model does not support components");

			// Each component is bound to the state details registered for its descriptor: the
			// sample count uses discrete details, the others use double collections.
			this.NumberOfSamples = new RemoteComponent<int>(this, sm.GetStateDetails<DiscreteStateDetails>(ImpedenceNumberOfSamplesStateDescriptor.Instance));
			this.Phases = new RemoteComponent<IEnumerable<Double>>(this, sm.GetStateDetails<DoubleCollectionStateDetails>(ImpedencePhaseStateDescriptor.Instance));
			this.Frequencies = new RemoteComponent<IEnumerable<Double>>(this, sm.GetStateDetails<DoubleCollectionStateDetails>(ImpedenceFrequencyStateDescriptor.Instance));
			this.Modules = new RemoteComponent<IEnumerable<Double>>(this, sm.GetStateDetails<DoubleCollectionStateDetails>(ImpedenceModuleStateDescriptor.Instance));
		}
		#endregion
		#region public ..		//-------------------------------------------------------

		public bool UpdateNumberOfSamplesAndSpareOperationHandler(Operation updateOperation)
		{
			UpdateNumberOfSamplesAndSpare op = (UpdateNumberOfSamplesAndSpare)updateOperation;
			// The operation is cast to its concrete type, so a different operation type throws.
			// Values for another channel are ignored, yet true is returned either way: for
			// example, channel 2 data reaching channel 1's controller changes nothing.
			if (Channel.Index == (int)op.Channel) this.NumberOfSamples.UpdateRemoteState(op.Samples);
			return true;
		}

		public bool UpdateFrequencyOperationHandler(Operation updateOperation)
		{
			UpdateFrequency op = (UpdateFrequency)updateOperation;
			if (Channel.Index == (int)op.Channel) this.Frequencies.UpdateRemoteState(op.FrequencyValues);
			return true;
		}

		public bool UpdateModuleImpedenceOperationHandler(Operation updateOperation)
		{
			UpdateModuleImpedence op = (UpdateModuleImpedence)updateOperation;
			if (Channel.Index == (int)op.Channel) this.Modules.UpdateRemoteState(op.ModuleValues);
			return true;
		}

		public bool UpdatePhaseImpedenceOperationHandler(Operation updateOperation)
		{
			UpdatePhaseImpedence op = (UpdatePhaseImpedence)updateOperation;
			if (Channel.Index == (int)op.Channel) this.Phases.UpdateRemoteState(op.PhaseImpedence);
			return true;
		}

		/// <summary>
		/// Resets all four components; _OnLinkDown instead marks them invalid.
		/// </summary>
		public void ResetRemoteState()
		{
			this.NumberOfSamples.ResetRemoteState();
			this.Modules.ResetRemoteState();
			this.Frequencies.ResetRemoteState();
			this.Phases.ResetRemoteState();
		}

		public void _OnLinkDown()
		{
			NumberOfSamples.InvalidateRemoteState();
			Modules.InvalidateRemoteState();
			Frequencies.InvalidateRemoteState();
			Phases.InvalidateRemoteState();
		}
		#endregion
	}
}
