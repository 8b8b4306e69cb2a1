namespace Armonia.Workspace.Controls
{
	/// <summary>
	/// The display state of a <see cref="SubZoneControl"/>: shown, or being removed (its template
	/// animates the removal before the sub zone leaves its zone).
	/// </summary>
	public enum SubZoneControlState
	{
		Normal,
		Removing
	}
}
