namespace DalroVio.Audio.Components.Descriptors
{
	/// <summary>
	/// Base of the descriptors of filter quality factor (Q) states; each concrete descriptor gives the Q's name and description.
	/// </summary>
	public abstract class QStateDescriptor : NumericalStateDescriptor
	{
	}
}
