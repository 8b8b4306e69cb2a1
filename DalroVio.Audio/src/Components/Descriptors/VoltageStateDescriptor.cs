namespace DalroVio.Audio.Components.Descriptors
{
	/// <summary>
	/// Base of the descriptors of voltage states (in volts); each concrete descriptor gives the voltage's name and description.
	/// </summary>
	public abstract class VoltageStateDescriptor : NumericalStateDescriptor
	{
	}
}
