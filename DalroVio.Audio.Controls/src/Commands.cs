using System.Windows.Input;

namespace DalroVio.Audio.Controls
{
	/// <summary>
	/// Commands the device details panels raise towards the panel that hosts them.
	/// </summary>
	public static class Commands
	{
		/// <summary>
		/// Asks the host to open one of the panel's sub pages; the parameter names the page (DalroVio.Audio.Models.Adau.UI's
		/// OttoCanali details: "network", "presets").
		/// </summary>
		public static readonly RoutedUICommand NavigateToSubPage = new RoutedUICommand("Navigate to sub page", nameof(NavigateToSubPage), typeof(Commands));
	}
}
