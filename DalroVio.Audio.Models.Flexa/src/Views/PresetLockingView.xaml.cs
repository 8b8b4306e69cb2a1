/*
 * Code-behind that has the preset locking view model load its speaker data whenever the view's
 * data context changes.
 */
using System.Windows;
using System.Windows.Controls;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Audio.Models.Flexa.ViewModels;
using DalroVio.Audio.Models.Flexa.Visualizers.SpeakerVisualizers;

namespace DalroVio.Audio.Models.Flexa.Views
{
    /// <summary>
    /// Interaction logic for PresetLockingView.xaml
    /// </summary>
    public partial class PresetLockingView : UserControl
    {
        public PresetLockingView()
        {
            InitializeComponent();
        }

        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The direct cast assumes every data context given to this view is a
            // PresetLockingViewModel.
            var viewModel = (PresetLockingViewModel)this.DataContext;
            viewModel.SetSpeakerData();
        }
    }
}
