/*
 * Code-behind for the speakers overview items control. Its input EQ button copies the speakers'
 * selected line into the whole input processing view model, then switches to that tab.
 */
using System.Windows;
using System.Windows.Controls;
using DalroVio.Audio.Models.Flexa.Base;
using DalroVio.Audio.Models.Flexa.Converters;
using DalroVio.Audio.Models.Flexa.ViewModels;
using DalroVio.Controls.Layout;
using DalroVio.LinkNodes;
using DalroVio.PresentationFramework;

namespace DalroVio.Audio.Models.Flexa.Views.Speakers
{
    public partial class Overview : GridAwareItemsControl
    {
        public Overview()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each guard returns silently when the sender, its data context or the speaker's parent is
        /// not of the expected type. Here the line is set before the tab is selected, the reverse
        /// of the pre-output handler.
        /// </summary>
        private void InputEqButton_OnClick(object sender, RoutedEventArgs e)
        {
            if (!(sender is FrameworkElement container))
                return;
            if (!(container.DataContext is SpeakerViewModel activeViewModel))
                return;
            if (!(activeViewModel.Parent is SpeakersViewModel speakersViewModel))
                return;
            speakersViewModel.WholeInputProcessing.SelectedLine = speakersViewModel.SelectedLine;
            container.SelectFlexaTab(speakersViewModel.WholeInputProcessing);
        }
    }
}
