namespace Armonia.UI.ViewModels.Enum
{
	/// <summary>
	/// The kind of machine a views host is, as the views hosts list shows it.
	/// </summary>
	public enum ServerType
	{
		WallMount,
		ViewHost,
		Unknown,
	}
}
