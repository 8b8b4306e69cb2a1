using DalroVio.Audio.Controls;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.KDSPSeries
{
	/// <summary>
	/// Interaction logic for GlobalDelayControl.xaml
	/// </summary>
	public partial class GlobalDelayControl : UserControl
	{
		public GlobalDelayControl()
		{
			InitializeComponent();
		}
	}
}
