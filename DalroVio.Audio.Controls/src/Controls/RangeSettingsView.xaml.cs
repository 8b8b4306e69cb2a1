/*
 * Code-behind for the range settings window; it only loads its XAML.
 */
using System.Windows;

namespace DalroVio.Audio.Controls
{
	public partial class RangeSettingsView : Window
	{
		#region Constructors

		public RangeSettingsView()
		{
			InitializeComponent();
		}

		#endregion
	}
}
