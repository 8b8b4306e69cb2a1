/*
 * Code-behind that runs when the view has loaded. It refreshes the speaker preset view model's
 * configuration and sets the preset library filter to show only Mezzo-compatible presets when the
 * root entity's model implements ISupportOnlyMezzoPresets.
 */
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Audio.Models.Flexa.Views.Controls;
using System.Windows;
using System.Windows.Controls;
using DalroVio.Audio.Models.Flexa.ViewModels;

namespace DalroVio.Audio.Models.Flexa.Views
{
    /// <summary>
    /// Interaction logic for InternalRoutingSpeakerPresetsView.xaml
    /// </summary>
    public partial class InternalRoutingSpeakerPresetsView : UserControl
    {
        public InternalRoutingSpeakerPresetsView()
        {
            this.InitializeComponent();
            this.Loaded += InternalRoutingSpeakerPresetsView_Loaded;
        }

        private void InternalRoutingSpeakerPresetsView_Loaded(object sender, RoutedEventArgs e)
        {
            var vm = DataContext as InternalRoutingSpeakerPresetsViewModel;

            // Without a view model of this type, the filter keeps whatever value it had before.
            if (vm == null)
            {
                return;
            }

            vm.UpdateCurrentConfiguration();

            // The filter is reached through a static Singleton, so each load of this view
            // overwrites it.
            SpeakerPresetLibraryControl.SpeakerLibraryFilter.Singleton.ShowOnlyMezzoCompatible =
                vm.RootEntity.Model is ISupportOnlyMezzoPresets;
        }
    }
}
