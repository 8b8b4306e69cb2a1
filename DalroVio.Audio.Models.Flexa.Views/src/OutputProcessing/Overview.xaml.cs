/*
 * Code-behind for an output-processing overview: a way's details button hands the parent of that
 * way's speaker to SelectFlexaTab, and a preview mouse-down handler flips lighted toggle buttons
 * itself.
 */
using System.Windows;
using System.Windows.Input;
using DalroVio.Audio.Models.Flexa.Views.Helpers;

#nullable enable

namespace DalroVio.Audio.Models.Flexa.Views.OutputProcessing;

/// <inheritdoc cref="DalroVio.Controls.Layout.GridAwareItemsControl" />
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

    private void WayDetailsButton_OnClick(object sender,
                                          RoutedEventArgs e)
    {
        // Clicks from elements not bound to a WayViewModel return silently.
        if (!(sender is FrameworkElement fe)) return;
        if (!(fe.DataContext is ViewModels.WayViewModel wayViewModel)) return;
        fe.SelectFlexaTab(wayViewModel.Speaker.Parent);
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

        // Marked handled for every sender, not only toggle buttons, so later handlers of this
        // press do not run unless they are registered for handled events.
        e.Handled = true;
    }
    #endregion


}
