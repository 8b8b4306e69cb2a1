namespace DalroVio.AutoUpdate.Event
{
	/// <summary>
	/// Progress of an installer download.
	/// </summary>
	public class DownloadProgressEventArgs : EventArgs
	{
		/// <summary>
		/// Percentage of the file downloaded, 0 to 100.
		/// </summary>
		public int Percentage { get; }

		public DownloadProgressEventArgs(int progress)
		{
			Percentage = progress;
		}
	}
}
