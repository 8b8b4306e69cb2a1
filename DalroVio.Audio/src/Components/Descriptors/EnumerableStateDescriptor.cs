using DalroVio.Entities.Components;

namespace DalroVio.Audio.Components.Descriptors
{
	/// <summary>
	/// Base of the descriptors of enumerable states; each concrete descriptor is a
	/// singleton giving the state's name and description.
	/// </summary>
	public abstract class EnumerableStateDescriptor : StateDescriptor
	{
	}
}
