namespace DalroVio.AutoUpdate.Event
{
	/// <summary>
	/// Result of an installer download.
	/// </summary>
	public class DownloadCompletedEventArgs : EventArgs
	{
		/// <summary>
		/// The installer to run; empty when the download failed.
		/// </summary>
		public string FilePath { get; }

		public bool Success { get; }

		public DownloadCompletedEventArgs(string filePath, bool success)
		{
			FilePath = filePath;
			Success = success;
		}
	}
}
