using DalroVio.AutoUpdate.Enums;

namespace DalroVio.AutoUpdate.Interfaces
{
	/// <summary>
	/// The software updater of the host: checks the feed, downloads a chosen version and starts its
	/// installer.
	/// </summary>
	public interface IAutoUpdater
	{
		/// <summary>
		/// Raised whenever <see cref="Status"/> changes.
		/// </summary>
		event EventHandler StatusChanged;

		/// <summary>
		/// Raised after a check that found versions newer than the running one.
		/// </summary>
		event EventHandler UpdatesAvailable;

		AutoUpdaterStatus Status { get; }

		/// <summary>
		/// The versions newer than the running one found by the last check, newest first.
		/// </summary>
		IReadOnlyList<IVersionDetails> NewVersions { get; }

		void CheckForUpdates(bool force);

		void SkipVersion(IVersionDetails version);

		void DownloadAndInstall(IVersionDetails version);
	}
}
