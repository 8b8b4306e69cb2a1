using System.Diagnostics;
using DalroVio.AutoUpdate.Enums;
using DalroVio.AutoUpdate.Event;
using DalroVio.AutoUpdate.Interfaces;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;
using DalroVio.Versioning;

namespace DalroVio.AutoUpdate
{
	/// <summary>
	/// The software updater: asks the feed manager for the versions on the update server, offers
	/// those newer than the running one, has the download manager fetch the chosen installer and
	/// starts it.
	/// </summary>
	public class AutoUpdater : IAutoUpdater
	{
		#region Class Members

		private readonly IAutoUpdaterFeedManager m_feedManager;
		private readonly IAutoUpdaterDownloadManager m_downloadManager;
		private AutoUpdaterStatus m_status;

		#endregion

		#region Events

		public event EventHandler StatusChanged;

		public event EventHandler UpdatesAvailable;

		#endregion

		#region Properties

		public AutoUpdaterStatus Status
		{
			get => m_status;
			private set
			{
				if (m_status == value)
					return;

				m_status = value;
				StatusChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		public IReadOnlyList<IVersionDetails> NewVersions { get; private set; }

		#endregion

		#region Constructor

		/// <summary>
		/// Create a new instance of <see cref="AutoUpdater"/>
		/// </summary>
		public AutoUpdater(IAutoUpdaterFeedManager feedManager, IAutoUpdaterDownloadManager downloadManager)
		{
			m_feedManager = feedManager;
			m_downloadManager = downloadManager;
			m_status = AutoUpdaterStatus.Idle;
			NewVersions = Array.Empty<IVersionDetails>();

			m_feedManager.CheckCompleted += feedManager_CheckCompleted;
			m_feedManager.CheckCanceled += (s, e) => Status = AutoUpdaterStatus.Idle;
			m_downloadManager.DownloadCompleted += downloadManager_DownloadCompleted;
			m_downloadManager.DownloadCanceled += (s, e) => Status = AutoUpdaterStatus.Idle;
		}

		#endregion

		#region Private Methods

		private void feedManager_CheckCompleted(object sender, CheckCompletedEventArgs e)
		{
			// A skipped version is offered again only by a forced check.
			var skipped = e.WasForced ? null : m_feedManager.GetSkippedVersion()?.Trim();

			NewVersions = e.Success && e.VersionsAvailable != null
				? e.VersionsAvailable
					.Where(v => !v.IsBad && v.ToVersion() > VersionHandler.Version && v.Version != skipped)
					.OrderByDescending(v => v.ToVersion())
					.ToList<IVersionDetails>()
				: Array.Empty<IVersionDetails>();

			Status = AutoUpdaterStatus.Idle;

			if (NewVersions.Count > 0)
				UpdatesAvailable?.Invoke(this, EventArgs.Empty);
		}

		private void downloadManager_DownloadCompleted(object sender, DownloadCompletedEventArgs e)
		{
			if (!e.Success || string.IsNullOrEmpty(e.FilePath))
			{
				LogManager.WriteWarning("Update download failed");
				Status = AutoUpdaterStatus.Idle;
				return;
			}

			Status = AutoUpdaterStatus.Installing;

			try
			{
				Process.Start(new ProcessStartInfo(e.FilePath, GetAutoUpdateSetupArguments()) { UseShellExecute = true });
			}
			catch (Exception ex)
			{
				ex.LogAsError("Can't start the update setup " + e.FilePath);
				Status = AutoUpdaterStatus.Idle;
			}
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// Command line of the downloaded setup: it runs without asking the user again, since the
		/// update was already accepted.
		/// </summary>
		protected virtual string GetAutoUpdateSetupArguments()
		{
			return "/SILENT";
		}

		#endregion

		#region Public Methods

		public void CheckForUpdates(bool force)
		{
			Status = AutoUpdaterStatus.Checking;
			m_feedManager.CheckUpdateAsync(force);
		}

		public void SkipVersion(IVersionDetails version)
		{
			m_feedManager.SkipVersion(version.Version);
		}

		public void DownloadAndInstall(IVersionDetails version)
		{
			Status = AutoUpdaterStatus.Downloading;
			m_downloadManager.DoDownloadAsync(version);
		}

		#endregion
	}
}
