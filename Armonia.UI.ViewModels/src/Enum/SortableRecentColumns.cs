namespace Armonia.UI.ViewModels.Enum
{
	/// <summary>
	/// The columns the recent projects list can be sorted by.
	/// </summary>
	public enum SortableRecentColumns
	{
		Installation,
		Name,
		Time,
	}
}
