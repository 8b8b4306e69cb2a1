using System.Windows;
using System.Windows.Input;
using DalroVio.Audio.Models.Flexa.Views.Helpers;

using Eq = DalroVio.Audio.Common.Equalizers;

#nullable enable

namespace DalroVio.Audio.Models.Flexa.Views.InputProcessing;

/// <inheritdoc cref="System.Windows.Controls.Button" />
/// <summary>
///   Interaction logic for Overview.xaml
/// </summary>
public partial class Overview
{
    #region Construction

    public Overview()
    {
        InitializeComponent();
    }
    #endregion

    #region Event Handler

    private void InputEqButton_OnClick(object sender,
                                       RoutedEventArgs e)
    {
        // User clicked "..." (more) button relative to current input, therefore "Input Processing" procedingly ..
        if (!(sender is FrameworkElement fe))
            return;

        // Each guard returns silently, so a click without a speaker inside a speakers collection
        // does nothing.
        if (!(fe.DataContext is ViewModels.SpeakerViewModel sourceVm))
            return;

        if (!(sourceVm.Parent is ViewModels.SpeakersViewModel speakersViewModel))
            return;

        // The tab is selected first, then the line, so the opened processing view receives the
        // clicked input's line.
        fe.SelectFlexaTab(speakersViewModel.WholeInputProcessing);
            // CommandParameter must be a boxed int set on the button; null or another type throws
            // on this cast.
            speakersViewModel.WholeInputProcessing.SelectedLine = (int)InputEqButton.CommandParameter;
    }


    /// <summary>
    ///   Toggles the pressed button's checked state and marks the event as handled
    /// </summary>
    private void UIElement_OnPreviewMouseLeftButtonDown(object sender,
                                                        MouseButtonEventArgs e)
    {
        switch (sender)
        {
            case DalroVio.Controls.LightedToggleButton _:
                (sender as DalroVio.Controls.LightedToggleButton).IsChecked = !(sender as DalroVio.Controls.LightedToggleButton).IsChecked;
                break;
        }

        // Handling the preview keeps the press from reaching the enclosing button, so toggling
        // never opens the tab.
        e.Handled = true;
    }
    #endregion


}
