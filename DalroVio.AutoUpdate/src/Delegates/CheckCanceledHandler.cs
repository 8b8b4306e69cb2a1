namespace DalroVio.AutoUpdate.Delegates
{
	/// <summary>
	/// Raised when a CheckStarting handler cancels the feed check.
	/// </summary>
	public delegate void CheckCanceledHandler(object sender, EventArgs e);
}
