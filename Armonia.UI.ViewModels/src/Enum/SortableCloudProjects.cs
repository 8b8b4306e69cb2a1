namespace Armonia.UI.ViewModels.Enum
{
	/// <summary>
	/// How the project browser sorts the cloud projects and folders. The browser's buttons set
	/// ByName/ByDate and its sorting converter reads Name/Time: the pairs are one value each.
	/// </summary>
	public enum SortableCloudProjects
	{
		Name,
		Time,
		ByName = Name,
		ByDate = Time,
	}
}
