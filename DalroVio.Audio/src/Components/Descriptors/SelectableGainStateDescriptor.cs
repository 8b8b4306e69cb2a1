namespace DalroVio.Audio.Components.Descriptors
{
	/// <summary>
	/// Base of the descriptors of gains chosen among a set of values; each concrete descriptor gives the gain's name and description.
	/// </summary>
	public abstract class SelectableGainStateDescriptor : GainStateDescriptor
	{
	}
}
