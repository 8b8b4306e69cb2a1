using System.Windows.Controls;
using Caliburn.Micro;
using DalroVio.Audio.Models.Ipal.UI.ViewModels;

namespace DalroVio.Audio.Models.Ipal.UI.Views
{
	/// <summary>
	/// Interaction logic for IPALEnergySaveView.xaml
	/// </summary>
	public partial class IPALEnergySaveView : UserControl
	{
		/// <summary>
		/// View for energy saving. Its data context is the matching view model.
		/// </summary>
		public IPALEnergySaveView()
		{
		}
	}
}
