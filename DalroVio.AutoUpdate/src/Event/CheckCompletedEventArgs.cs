namespace DalroVio.AutoUpdate.Event
{
	/// <summary>
	/// Result of an update feed check.
	/// </summary>
	public class CheckCompletedEventArgs : EventArgs
	{
		/// <summary>
		/// The feed was downloaded and read.
		/// </summary>
		public bool Success { get; }

		public bool UpdateAvailable { get; }

		/// <summary>
		/// The check was asked for with force (a skipped version is offered again).
		/// </summary>
		public bool WasForced { get; }

		/// <summary>
		/// All versions of the feed; null when the check failed.
		/// </summary>
		public IReadOnlyList<VersionDetails> VersionsAvailable { get; }

		public CheckCompletedEventArgs(bool success, bool updateAvailable, bool wasForced, IReadOnlyList<VersionDetails> versionsAvailable)
		{
			Success = success;
			UpdateAvailable = updateAvailable;
			WasForced = wasForced;
			VersionsAvailable = versionsAvailable;
		}
	}
}
