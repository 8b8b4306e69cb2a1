/*
 * Builds a lockable block holding one Polarity component, whose changes go out as SetPolarity
 * commands addressed to the block path plus ".Polarity"; both constructors end up in the second
 * one, which creates and registers that component.
 */
namespace DalroVio.Audio.Common
{
	using Commands;
	using Components;
	using DalroVio.Entities;
	using DalroVio.Entities.Components;
	using DalroVio.Entities.Components.Generic;
	using System.Collections.Generic;

	public class PolarityProcessingBlock : LockableBlockBase
	{
		public Polarity Polarity { get; private set;}
		/// <summary>
		/// Passes null as the component list and leaves adding Polarity to the other constructor.
		/// </summary>
		public PolarityProcessingBlock(string blockId, IComponentContainer parent) : this(blockId, null, parent)
		{
		}

		public PolarityProcessingBlock(string blockId, IEnumerable<IComponent> components, IComponentContainer parent) : base(blockId, components, parent)
		{
			// Polarity details come from the shared component enum, because this block registers
			// no details of its own.
			IStateDetails<bool> polarityStateDetails = this.GetStateDetails<bool>(Components.StateDetailsEnum.Polarity);
			// The lambda calls GetBlockPath each time it sends, not once at construction.
			this.Polarity = new Polarity(this, polarityStateDetails, (x => InvokeCommand(new SetPolarity(x, GetBlockPath() + ".Polarity"))), IsNotInitializing, "Polarity");
			AddComponent(this.Polarity);
		}
	}
}
