namespace Armonia.UI.ViewModels.Enum
{
	/// <summary>
	/// The state of a views host in the views hosts list.
	/// </summary>
	public enum ServerStatus
	{
		Available,
		RunningOtherSystem,
		Virtual,
		Offline,
	}
}
