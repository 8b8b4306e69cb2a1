/*
 * Wraps a single Gain component named Shading whose changes are sent as SetGain commands to the
 * block path plus ".shading".
 */
namespace DalroVio.Audio.Common
{
	using Commands;
	using Components;
	using DalroVio.Entities;
	using DalroVio.Audio.Components.Details;
	using DalroVio.Entities.Components;
	using DalroVio.Entities.Components.Generic;
	using System.Collections.Generic;

	public class ShadingProcessingBlock : LockableBlockBase
	{
		public Gain Shading { get; private set; }

		public ShadingProcessingBlock(string blockId, IComponentContainer parent) : this(blockId, null, parent)
		{

		}

		public ShadingProcessingBlock(string blockId, IEnumerable<IComponent> components, IComponentContainer parent) : base(blockId, components, parent)
		{
			// The cast throws InvalidCastException if the details found for Shading are of any
			// other type.
			NumericalChangeableStateDetails shadingGen = (NumericalChangeableStateDetails)this.GetStateDetails<double>(StateDetailsEnum.Shading);

			// The value sent is the normalized form of x from GetNormalizedValue, not x itself.
			this.Shading = new Gain(this, shadingGen, 
				(x => InvokeCommand(
					new SetGain(
						((NumericalChangeableStateDetails)(this.Shading.StateDetails)).GetNormalizedValue(x), 
						GetBlockPath() + ".shading"))), IsNotInitializing, "Shading");

			AddComponent(this.Shading);
		}
	}
}
