using DalroVio.Entities.Components;

namespace DalroVio.Audio.Components.Descriptors
{
	/// <summary>
	/// Base of the descriptors of numerical states; each concrete descriptor is a
	/// singleton giving the state's name and description.
	/// </summary>
	public abstract class NumericalStateDescriptor : StateDescriptor
	{
	}
}
