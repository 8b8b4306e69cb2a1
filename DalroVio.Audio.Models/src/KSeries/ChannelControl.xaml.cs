using DalroVio.Entities.Components;
using System.Windows.Controls;


namespace DalroVio.Audio.Models.KSeries
{
	/// <summary>
	/// Interaction logic for ChannelControl.xaml
	/// </summary>
	public partial class ChannelControl : UserControl
	{
		public ChannelControl()
		{
			InitializeComponent();
		}
	}
}
