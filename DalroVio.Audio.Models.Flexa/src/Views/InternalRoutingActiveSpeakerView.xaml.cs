/*
 * Code-behind that asks the active-speaker routing view model to refresh its current configuration
 * each time the view's data context changes.
 */
using System.Windows;
using System.Windows.Controls;
using DalroVio.Audio.Models.Flexa.ViewModels;

namespace DalroVio.Audio.Models.Flexa.Views
{
    /// <summary>
    /// Interaction logic for InternalRoutingActiveSpeakerView.xaml
    /// </summary>
    public partial class InternalRoutingActiveSpeakerView : UserControl
    {
        public InternalRoutingActiveSpeakerView()
        {
            this.InitializeComponent();
        }

        private void InternalRoutingActiveSpeakerView_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var vm = DataContext as InternalRoutingActiveSpeakerViewModel;
            // A context that is null or of another type is skipped, so nothing is refreshed.
            if (vm == null) return;
            vm.UpdateCurrentConfiguration();
        }
    }
}
