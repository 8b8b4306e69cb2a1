namespace Armonia.UI.ViewModels.Enum
{
	/// <summary>
	/// The columns the views hosts list can be sorted by (stored with the project as a number).
	/// </summary>
	public enum SortableViewsHostColumns
	{
		NameAndStatus,
		Preferred,
		ModelName,
		Location,
	}
}
