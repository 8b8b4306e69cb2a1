namespace DalroVio.Audio.Components.Descriptors
{
	/// <summary>
	/// Base of the descriptors of filter slope states; each concrete descriptor gives the slope's name and description.
	/// </summary>
	public abstract class SlopeStateDescriptor : NumericalStateDescriptor
	{
	}
}
