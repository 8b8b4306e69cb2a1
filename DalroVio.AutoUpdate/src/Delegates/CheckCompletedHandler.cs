using DalroVio.AutoUpdate.Event;

namespace DalroVio.AutoUpdate.Delegates
{
	/// <summary>
	/// Raised when the feed check ends, with or without success.
	/// </summary>
	public delegate void CheckCompletedHandler(object sender, CheckCompletedEventArgs e);
}
