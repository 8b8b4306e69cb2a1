/*
 * Code-behind for the channel settings view: it passes the source drop-down's open and close
 * events to its view model and swaps the cursor during move drags.
 */
using System.Windows;
using System.Windows.Controls;
using Armonia.Workspace.ViewModels.RubberBand.Config.InputSub;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Entities;
using DalroVio.Windows;
using System.Windows.Input;
using DalroVio.Controls.AttachedProperties.Generic;

namespace Armonia.Workspace.Views.RubberBand.Config.InputSub;

public partial class ChannelSettings : UserControl
{
    public ChannelSettings()
    {
        InitializeComponent();
    }

    private void SourceSelect_OnDropDownClosed(object sender, RoutedEventArgs e)
    {
        if (DataContext is Armonia.Workspace.ViewModels.RubberBand.Config.InputSub.ChannelSettings vm)
        {
            // Acts only when the DataContext is the matching view model, refreshing items before
            // calling EvaluateOverlayWs with false, the opposite of the open handler.
            vm.RefreshItems();
            vm.EvaluateOverlayWs(false);
        }
    }

    private void SourceSelect_OnDropDownOpened(object sender, RoutedEventArgs e)
    {
        if (DataContext is Armonia.Workspace.ViewModels.RubberBand.Config.InputSub.ChannelSettings vm)
            vm.EvaluateOverlayWs(true);
    }

    private void UIElement_OnGiveFeedback(object sender, GiveFeedbackEventArgs e)
    {
        // Move drags turn off default cursors and use the sender's DynamicCursor; a sender that is
        // not a FrameworkElement leaves the event unhandled.
        if (e.Effects == DragDropEffects.Move)
        {
            if (sender is not FrameworkElement fe) return;
            e.UseDefaultCursors = false;
            Mouse.OverrideCursor = DynamicCursor.GetCursor(fe);
        }
        e.Handled = true;
    }
}
