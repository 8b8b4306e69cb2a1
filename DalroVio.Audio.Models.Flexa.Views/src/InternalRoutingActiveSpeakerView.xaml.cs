/*
 * Refreshes the view model's current configuration whenever the view's data context changes to the
 * expected view model type.
 */
using DalroVio.Audio.Models.Flexa.ViewModels;
using DalroVio.Audio.Models.Flexa.Views.Controls;
using DalroVio.Audio.Models.Flexa.Views.Helpers;
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.Flexa.Views
{
    /// <summary>
    /// Interaction logic for InternalRoutingActiveSpeakerView.xaml
    /// </summary>
    public partial class InternalRoutingActiveSpeakerView : UserControl
    {
        public InternalRoutingActiveSpeakerView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reads DataContext rather than e.NewValue; a null context or any other type makes the
        /// handler return without a refresh.
        /// </summary>
        private void InternalRoutingActiveSpeakerView_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if(!(DataContext is InternalRoutingActiveSpeakerViewModel viewModel))
                return;
            viewModel.UpdateCurrentConfiguration();
        }
    }
}
