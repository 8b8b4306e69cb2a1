namespace DalroVio.Audio.Components.Descriptors
{
	/// <summary>
	/// Base of the descriptors of impedance states; each concrete descriptor gives the impedance's name and description.
	/// </summary>
	public abstract class ImpedanceStateDescriptor : NumericalStateDescriptor
	{
	}
}
