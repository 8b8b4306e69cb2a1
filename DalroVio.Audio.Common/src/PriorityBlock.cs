/*
 * Exposes one integer component, SourceIndex, whose limits come from the Priority state key and
 * whose changes go out as SetIntValue commands to the block path plus ".SourceIndex".
 */
namespace DalroVio.Audio.Common
{
	using Commands;
	using Components;
	using DalroVio.Entities;
	using DalroVio.Entities.Components;

	public class PriorityBlock : BlockBase
	{
		#region Enums 

		public enum StateDetailsEnum
		{
			Priority,
			PriorityActive
		}

		#endregion

		public PriorityBlock(string blockId, IComponentContainer parent) : base(blockId, parent)
		{
			SourceIndex = new IntComponent(this, GetStateDetails<int>(StateDetailsEnum.Priority), (value) =>
				InvokeCommand(new SetIntValue(value, GetBlockPath() + ".SourceIndex")), IsNotInitializing, "SourceIndex");

			AddComponent(SourceIndex);
		}


		public IntComponent SourceIndex { get; private set; }
	}
}
