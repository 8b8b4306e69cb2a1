namespace DalroVio.Audio.Components.Descriptors
{
	/// <summary>
	/// Base of the descriptors of temperature states; each concrete descriptor gives the temperature's name and description.
	/// </summary>
	public abstract class TemperatureStateDescriptor : NumericalStateDescriptor
	{
	}
}
