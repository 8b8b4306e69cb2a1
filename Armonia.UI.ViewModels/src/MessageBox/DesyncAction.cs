namespace Armonia.UI.ViewModels.MessageBox
{
	/// <summary>
	/// What the desync window does with an out-of-sync entity: nothing, read it from the device or
	/// send it to the device.
	/// </summary>
	public enum DesyncAction
	{
		None,
		Read,
		Send
	}
}
