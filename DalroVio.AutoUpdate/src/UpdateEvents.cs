using System;
using System.Collections.Generic;

namespace DalroVio.AutoUpdate
{
	/// <summary>
	/// A type of <see cref="EventArgs"/> for progress events during the file download.
	/// </summary>
	public class DownloadProgressEventArgs :EventArgs
	{
		/// <summary>
		/// A percentage of completion for the file download.
		/// </summary>
		public int Percentage;
	}

	/// <summary>
	/// A type of <see cref="EventArgs"/> for completion events after the file download.
	/// </summary>
	public class DownloadCompletedEventArgs : EventArgs
	{
		/// <summary>
		/// Weather the file download succeeded or failed.
		/// </summary>
		public bool Success;

		/// <summary>
		/// The local path to the downloaded patch file.
		/// </summary>
		public string FilePath;
	}

	/// <summary>
	/// A type of <see cref="EventArgs"/> for completion events after the update check.
	/// </summary>
	public class CheckCompletedEventArgs : EventArgs
	{
		/// <summary>
		/// Weather the update check succeeded or failed.
		/// </summary>
		public bool Success;

		/// <summary>
		/// Weather an update version is available.
		/// </summary>
		public bool UpdateAvailable;

		/// <summary>
		/// A <see cref="List{T}"/> of <see cref="VersionDetails"/> containing data about all versions available on the update server.
		/// </summary>
		public List<VersionDetails> VersionsAvailable;
	}
}
