/*
 * Base for operations; holds the command to run and a fresh result object.
 */
using DalroVio.Entities.Components;

namespace DalroVio.Entities
{
	public abstract class Operation
	{
		public Command Command { get; set; }
		public OperationHandlingResult Result { get; set; }

		protected Operation()
		{
			Command = null;
			Result = new OperationHandlingResult();
		}
	}
}
