/*
 * Opens the whole input processing detail for a speaker line from its overview button and toggles
 * lighted buttons on press. The click handler selects the Flexa tab for the speakers'
 * WholeInputProcessing, then sets its selected line.
 */
using DalroVio.Audio.Models.Flexa.Base;
using DalroVio.Audio.Models.Flexa.ViewModels;
using DalroVio.Controls;
using DalroVio.Controls.Charting;
using System.Dynamic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DalroVio.Audio.Models.Flexa.Views.InputProcessing
{
    /// <summary>
    /// Logica di interazione per Overview.xaml
    /// </summary>
    public partial class Overview : Button
    {
        #region ctor

        public Overview()
        {
            InitializeComponent();
        }

        #endregion ctor

        #region handlers

        private void InputEqButton_OnClick(object sender, RoutedEventArgs e)
        {
            if (!(sender is FrameworkElement fe)) return;

            if (!(fe.DataContext is SpeakerViewModel vm)) return;

            if (!(vm.Parent is SpeakersViewModel svm)) return;

            FlexaGraphicsUtilities.SelectFlexaTab(fe, svm.WholeInputProcessing);

            // The line comes from the named inputEqButton's CommandParameter, not from sender, and
            // that value must be a boxed int for the cast to succeed.
            svm.WholeInputProcessing.SelectedLine = (int)inputEqButton.CommandParameter;
        }

        /// <summary>
        /// Flips the toggle on the preview press and marks the event handled, so the routed
        /// mouse-down stops here; it is marked handled even when sender is not a
        /// LightedToggleButton.
        /// </summary>
        private void UIElement_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (sender is LightedToggleButton tb)
                tb.IsChecked = !tb.IsChecked;

            e.Handled = true;
        }

        #endregion handlers
    }
}
