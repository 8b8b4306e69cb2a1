using DalroVio.Audio.Controls;

namespace DalroVio.Audio.Models.Ipal.UI.Views
{
	/// <summary>
	/// Interaction logic for IPALView.xaml
	/// </summary>
	public partial class IPALView : RemoteableEntityDetailsControl
   {
		/// <summary>
		/// Top-level IPAL details view, built on the remoteable entity details control.
		/// </summary>
		public IPALView()
		{
			InitializeComponent();
		}
	}  
}
