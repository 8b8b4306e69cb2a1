/*
 * Code-behind for the speaker info view. Its pre-output EQ button switches to the parent speakers
 * view model's whole pre-output processing tab and selects a line there.
 */
using System.Windows;
using System.Windows.Controls;
using DalroVio.Audio.Models.Flexa.Base;
using DalroVio.Audio.Models.Flexa.ViewModels;
using DalroVio.PresentationFramework;

namespace DalroVio.Audio.Models.Flexa.Views.Speakers
{
    public partial class Info
    {
        public Info()
        {
            InitializeComponent();
        }

        private void PreOutEqButton_OnClick(object sender, RoutedEventArgs e)
        {
            if (!(sender is FrameworkElement container))
                return;

            if (!(container.DataContext is SpeakerViewModel activeViewModel))
                return;

            if (!(activeViewModel.Parent is SpeakersViewModel speakersViewModel))
                return;

            container.SelectFlexaTab(speakersViewModel.WholePreOutputProcessing);
            // The line comes from the named button's CommandParameter, which must hold a boxed int
            // for the cast to succeed. The tab is selected before the line is set.
            speakersViewModel.WholePreOutputProcessing.SelectedLine = (int)preOutEqButton.CommandParameter;
        }
    }
}
