namespace DalroVio.Audio.Components.Descriptors
{
	/// <summary>
	/// Base of the descriptors of numerical states that take whole steps only (counters, levels, indexes); each concrete descriptor gives the state's name and description.
	/// </summary>
	public abstract class DiscreteStateDescriptor : NumericalStateDescriptor
	{
	}
}
