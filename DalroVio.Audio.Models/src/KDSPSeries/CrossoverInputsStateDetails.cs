using DalroVio.Entities.Components.Base;

namespace DalroVio.Audio.Models.KDSPSeries
{
	/// <summary>
	/// Details of the inputs of a two-way crossover: the input of each way, the given ones by default.
	/// </summary>
	public class CrossoverInputsStateDetails : StateDetails<CrossoverInput[]>
	{
		public CrossoverInputsStateDetails(CrossoverInput firstWay, CrossoverInput secondWay)
			: base(new[] { firstWay, secondWay })
		{
		}
	}
}
