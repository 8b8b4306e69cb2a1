namespace DalroVio.Audio.Components.Descriptors
{
	/// <summary>
	/// Base of the descriptors of delay states; each concrete descriptor gives the delay's name and description.
	/// </summary>
	public abstract class DelayStateDescriptor : NumericalStateDescriptor
	{
	}
}
