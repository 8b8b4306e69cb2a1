/*
 * Code-behind for a user control that only loads its XAML content.
 */
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.DSP4.UI
{
	public partial class LimitersControl : UserControl
	{
		public LimitersControl()
		{
			InitializeComponent();
		}
	}
}
