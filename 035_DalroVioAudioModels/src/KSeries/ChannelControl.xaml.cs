using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Descriptors;
using DalroVio.Entities.Components.Interfaces;
using DalroVio.Entities.Components.WPF;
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
