using System.ComponentModel;

namespace DalroVio.AutoUpdate.Delegates
{
	/// <summary>
	/// Raised before the installer download starts; a handler may cancel it.
	/// </summary>
	public delegate void DownloadStartingHandler(object sender, CancelEventArgs e);
}
