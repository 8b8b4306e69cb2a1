/*
 * Event data reporting an update check's outcome: whether it succeeded, the versions found, and
 * whether any of them is an update.
 */
using System;
using System.Collections.Generic;

namespace DalroVio.AutoUpdate
{
	public class CheckCompletedEventArgs : EventArgs
	{
		/// <summary>
		/// Was the check sucessful?
		/// </summary>
		public bool Success;
		/// <summary>
		/// The versions available to download.
		/// </summary>
		public List<VersionDetails> VersionsAvailable;
		/// <summary>
		/// Is there an update available to download?
		/// </summary>
		public bool UpdateAvailable;
	}
}
