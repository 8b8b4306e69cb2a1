namespace DalroVio.Audio.Models.Flexa.ViewModels
{
	/// <summary>
	/// The Q shape a dynamic-EQ filter screen keeps for its peaking filter
	/// (DynamicEQFilterViewModel.PeakingQType). No source names its members: the screen only
	/// stores and shows the value, which starts at the enum's default.
	/// </summary>
	public enum PeakingQType
	{
	}
}
