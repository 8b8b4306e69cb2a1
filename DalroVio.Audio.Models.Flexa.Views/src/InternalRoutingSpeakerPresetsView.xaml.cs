/*
 * Asks the view model to refresh its current configuration each time the control is loaded, rather
 * than when its data context changes.
 */
using DalroVio.Audio.Models.Flexa.ViewModels;
using DalroVio.Audio.Models.Flexa.Views.Controls;
using DalroVio.Audio.Models.Flexa.Views.Helpers;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.Flexa.Views
{
    /// <summary>
    /// Interaction logic for InternalRoutingSpeakerPresetsView.xaml
    /// </summary>
    public partial class InternalRoutingSpeakerPresetsView : UserControl
    {
        public InternalRoutingSpeakerPresetsView()
        {
            InitializeComponent();
            // Loaded fires again whenever the control re-enters the visual tree, so the refresh
            // repeats; the handler stays attached for the control's lifetime.
            Loaded += InternalRoutingSpeakerPresetsView_Loaded;
        }
        
        private void InternalRoutingSpeakerPresetsView_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // A null or differently typed DataContext skips the refresh.
            if(!(DataContext is InternalRoutingSpeakerPresetsViewModel viewModel))
                return;
            viewModel.UpdateCurrentConfiguration();
        }
    }
}
