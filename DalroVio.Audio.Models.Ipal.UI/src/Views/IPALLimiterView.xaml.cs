using System.Windows.Controls;
using Caliburn.Micro;
using DalroVio.Audio.Models.Ipal.UI.ViewModels;

namespace DalroVio.Audio.Models.Ipal.UI.Views
{
	/// <summary>
	/// Interaction logic for IPALLimiterView.xaml
	/// </summary>
	public partial class IPALLimiterView : UserControl
   {
		/// <summary>
		/// View for the limiter settings. Its data context is the matching view model.
		/// </summary>
		public IPALLimiterView()
		{
		}
	}
}
