namespace DalroVio.AutoUpdate.Delegates
{
	/// <summary>
	/// Raised when a DownloadStarting handler cancels the download.
	/// </summary>
	public delegate void DownloadCanceledHandler(object sender, EventArgs e);
}
