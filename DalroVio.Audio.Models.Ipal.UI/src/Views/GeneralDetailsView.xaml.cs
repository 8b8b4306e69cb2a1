/*
 * Code-behind for the general details control: it builds the XAML tree and, when the options
 * overlay closes, resets the options window of its view model.
 */
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using DalroVio.Audio.Models.Ipal.UI.ViewModels;

namespace DalroVio.Audio.Models.Ipal.UI.Views
{
	/// <summary>
	/// Interaction logic for GeneralDetailsView.xaml
	/// </summary>
	public partial class GeneralDetailsView : UserControl
   {
		public GeneralDetailsView()
		{
            this.InitializeComponent();
         
		}

		/// <summary>
		/// Handler for the options overlay's Closed event; sender and event data are not used.
		/// </summary>
		private void OptionWindowOverlay_OnClosed(object? sender, System.EventArgs e)
		{
			// If the DataContext is null or of another type, the pattern fails and the close is
			// ignored, so nothing is reset.
			if (DataContext is not GeneralDetailsViewModel context)
			{
				return;
			}

			context.OptionsWindow.Reset();
		}
	}  
}
