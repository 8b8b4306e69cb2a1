namespace DalroVio.Audio.Common
{
	using Components;
	using DalroVio.Entities;
	using System.Collections.Generic;
	using DalroVio.Entities.Components;

	/// <summary>
	/// a generic block that manages a number of SignalProcessingLine or more blocks
	/// </summary>
	public class SignalProcessingLines : GenericProcessingBlock
	{
		/// <summary>
		/// Adds no behaviour of its own and serves only as a named container for lines.
		/// </summary>
		public SignalProcessingLines(string blockId, IComponentContainer parent) : base(blockId, parent)
		{
		}

		public SignalProcessingLines(string blockId, IEnumerable<IComponent> components, IComponentContainer parent) : base(blockId, components, parent)
		{
		}
	}
}
