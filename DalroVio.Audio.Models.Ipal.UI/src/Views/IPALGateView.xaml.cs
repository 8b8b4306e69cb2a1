using System.Windows.Controls;
using Caliburn.Micro;
using DalroVio.Audio.Models.Ipal.UI.ViewModels;

namespace DalroVio.Audio.Models.Ipal.UI.Views
{
	/// <summary>
	/// Interaction logic for IPALGateView.xaml
	/// </summary>
	public partial class IPALGateView : UserControl
   {
		/// <summary>
		/// View for the gate settings. Its data context is the matching view model.
		/// </summary>
		public IPALGateView()
		{
		}
	}
}
