using DalroVio.AutoUpdate.Event;

namespace DalroVio.AutoUpdate.Delegates
{
	/// <summary>
	/// Raised when the installer download ends, with or without success.
	/// </summary>
	public delegate void DownloadCompletedHandler(object sender, DownloadCompletedEventArgs e);
}
