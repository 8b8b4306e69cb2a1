using System.ComponentModel;

namespace DalroVio.AutoUpdate.Delegates
{
	/// <summary>
	/// Raised before the feed check starts; a handler may cancel it.
	/// </summary>
	public delegate void CheckStartingHandler(object sender, CancelEventArgs e);
}
