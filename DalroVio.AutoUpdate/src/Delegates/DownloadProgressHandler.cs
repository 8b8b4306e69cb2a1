using DalroVio.AutoUpdate.Event;

namespace DalroVio.AutoUpdate.Delegates
{
	/// <summary>
	/// Raised while the installer is downloaded.
	/// </summary>
	public delegate void DownloadProgressHandler(object sender, DownloadProgressEventArgs e);
}
