using DalroVio.AutoUpdate.Delegates;

namespace DalroVio.AutoUpdate.Interfaces
{
	/// <summary>
	/// Downloads the installer of a version offered by the feed.
	/// </summary>
	public interface IAutoUpdaterDownloadManager
	{
		event DownloadCanceledHandler DownloadCanceled;

		event DownloadCompletedHandler DownloadCompleted;

		event DownloadProgressHandler DownloadProgress;

		event DownloadStartingHandler DownloadStarting;

		string LastDownloadedExe { get; }

		string LastDownloadedFile { get; }

		bool LastDownloadSuccess { get; }

		void DoDownloadAsync(IVersionDetails version);
	}
}
