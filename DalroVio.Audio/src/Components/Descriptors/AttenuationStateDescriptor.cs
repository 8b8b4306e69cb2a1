namespace DalroVio.Audio.Components.Descriptors
{
	/// <summary>
	/// Base of the descriptors of attenuation states; each concrete descriptor gives the attenuation's name and description.
	/// </summary>
	public abstract class AttenuationStateDescriptor : NumericalStateDescriptor
	{
	}
}
