namespace DalroVio.Audio.Models.KDSPSeries
{
	/// <summary>
	/// How a KDSP channel's crossover splits the signal among the ways; the KDSP models register
	/// these choices. The sources give no values: the members follow in the order the models name them.
	/// </summary>
	public enum CrossoverMode
	{
		TwoWayCrossover,
		ThreeWayCrossover,
		BiAmp,
		Subwoofer,
		ParallelSubwoofer
	}
}
