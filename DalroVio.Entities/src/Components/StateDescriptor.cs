/*
 * Abstract description of a kind of state by name and description; the values label defaults to
 * empty.
 */
namespace DalroVio.Entities.Components
{
	public abstract class StateDescriptor
	{
		public virtual string LocalizedValuesLabel
		{
			get
			{
				return string.Empty;
			}
		}

		public abstract string Name
		{
			get;
		}

		public abstract string Description
		{
			get;
		}
	}
}
