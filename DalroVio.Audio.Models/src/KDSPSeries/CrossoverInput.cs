namespace DalroVio.Audio.Models.KDSPSeries
{
	/// <summary>
	/// An input a KDSP crossover way takes its signal from; the KDSP models start both ways from
	/// none. The sources name no other input.
	/// </summary>
	public enum CrossoverInput
	{
		None
	}
}
