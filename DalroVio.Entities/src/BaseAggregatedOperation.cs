using System.Collections.Generic;

namespace DalroVio.Entities
{
	/// <summary>
	/// Base for the answer to an aggregated command: the operations its parts produced, in order.
	/// </summary>
	public abstract class BaseAggregatedOperation : Operation
	{
		public abstract IEnumerable<Operation> Operations { get; }
	}
}
