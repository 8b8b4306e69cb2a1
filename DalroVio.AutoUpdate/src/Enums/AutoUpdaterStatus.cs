namespace DalroVio.AutoUpdate.Enums
{
	/// <summary>
	/// What the updater is doing. Flags, so a view can test several states with one mask; Idle is a
	/// flag of its own too.
	/// </summary>
	[Flags]
	public enum AutoUpdaterStatus
	{
		Idle = 1,
		Checking = 2,
		Downloading = 4,
		Extracting = 8,
		Installing = 16
	}
}
