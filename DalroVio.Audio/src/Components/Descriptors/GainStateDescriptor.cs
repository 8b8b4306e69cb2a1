namespace DalroVio.Audio.Components.Descriptors
{
	/// <summary>
	/// Base of the descriptors of gain states; each concrete descriptor gives the gain's name and
	/// description.
	/// </summary>
	public abstract class GainStateDescriptor : NumericalStateDescriptor
	{
	}
}
