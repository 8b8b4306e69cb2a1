/*
 * Base for a main block that takes its model from the parent entity and answers descriptor-based
 * state-detail lookups from that model alone, while enum-keyed lookups go to the block first. It
 * also holds the DSP load alarm level and flags for preset loading and remote-client updates, the
 * latter two set only by subclasses.
 */
using System;
using DalroVio.Entities;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Components;
using DalroVio.Entities.Interfaces;
using DalroVio.Entities.Components.Multi;

namespace DalroVio.Audio.Common._Amplifier.Classes
{
	public abstract class MainBlockBase : BlockBase, IMainBlock
	{
		public AlarmSeverity DspLoadLevel { get; set; }

		public IProvideStateDetails Model { get; }

		public bool IsPresetLoading { get; protected set; }

		public bool IsUpdatingFromRemoteClient { get; protected set; }

		public IEntity Entity { get; }

		protected MainBlockBase(string blockId, IEntity parent)
			: base(blockId, parent)
		{
			this.Entity = parent;
			// Throws InvalidCastException when the parent's model is not an IProvideStateDetails;
			// a null parent throws NullReferenceException at the latest here.
			this.Model = (IProvideStateDetails)parent.Model;
		}

		public sealed override T GetStateDetails<T>(StateDescriptor descriptor)
		{
			return Model.GetStateDetails<T>(descriptor);
		}

		public sealed override IStateDetails<T> GetStateDetails<T>(Enum objectId)
		{
			// Block-level details win. The model's enum-keyed register is the fallback (it throws
			// when it lacks the entry); a model without such a register gives null.
			return base.GetStateDetails<T>(objectId) ?? (this.Model as BaseEntityModel.ComponentAware)?.GetStateDetails<IStateDetails<T>>(objectId);
		}

		public sealed override bool TryGetStateDetails<T>(StateDescriptor descriptor, out T details)
		{
			return Model.TryGetStateDetails<T>(descriptor, out details);
		}

		public override void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.Init)
		{
			base.SetStatus(status, operation);
		}
	}
}
