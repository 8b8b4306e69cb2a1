namespace DalroVio.Audio.Components.Descriptors
{
	/// <summary>
	/// Base of the descriptors of current states; each concrete descriptor gives the current's name and description.
	/// </summary>
	public abstract class CurrentStateDescriptor : NumericalStateDescriptor
	{
	}
}
