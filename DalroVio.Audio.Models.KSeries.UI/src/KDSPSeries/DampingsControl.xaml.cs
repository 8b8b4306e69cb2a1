using System.Windows.Controls;

namespace DalroVio.Audio.Models.KDSPSeries
{
	/// <summary>
	/// Interaction logic for DampingsControl.xaml
	/// </summary>
	public partial class DampingsControl : UserControl
	{
		public DampingsControl()
		{
			InitializeComponent();
		}
	}
}
