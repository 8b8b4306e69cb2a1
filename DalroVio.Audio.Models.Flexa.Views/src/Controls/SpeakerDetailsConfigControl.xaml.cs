/*
 * Code-behind for a speaker-details editor whose DataContext is a WayConfiguration. TextBoxes
 * select all their text on focus, and the first mouse click focuses a TextBox instead of placing
 * the caret. On load, focus goes to the brand box. The button handlers change the parent's custom
 * image and the rated-power taps list, and each does nothing unless the DataContext is a
 * WayConfiguration.
 */
using DalroVio.Audio.Entities.RoutingLayout;
using DalroVio.Audio.Windows.RoutingLayout;
using DalroVio.MVVM;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Caliburn.Micro;
using SelectPathDialog = DalroVio.MVVM.SelectPathDialog;

namespace DalroVio.Audio.Models.Flexa.Views.Controls;

/// <summary>
/// Interaction logic for SpeakerDetailsConfigControl.xaml
/// </summary>
public partial class SpeakerDetailsConfigControl
{
    public SpeakerDetailsConfigControl()
    {
        InitializeComponent();
    }

    private void SpkDetailsGotFocus(object sender, RoutedEventArgs e)
    {
        if (e.OriginalSource is TextBox textBox)
            textBox.SelectAll();
    }

    /// <summary>
    /// The click is marked handled only while the TextBox lacks keyboard focus, so that click just
    /// focuses it and the select-all from SpkDetailsGotFocus is not undone by caret placement;
    /// later clicks pass through normally.
    /// </summary>
    private void SelectivelyIgnoreMouseButton(object sender, MouseButtonEventArgs e)
    {
        // Find the clicked element. In this case, it's a TextBox.
        DependencyObject source = e.OriginalSource as UIElement;

        // The original source is often an inner element of the TextBox template, so the walk
        // climbs the visual tree until it reaches a TextBox or the root.
        while (source != null && !(source is TextBox))
        {
            source = VisualTreeHelper.GetParent(source);
        }

        if (source is not TextBox textBox)
            return;
        
        if (!textBox.IsKeyboardFocusWithin)
        {
            textBox.Focus();
            e.Handled = true;
        }
    }

    private void SpeakerDetailsControl_Loaded(object sender, RoutedEventArgs e)
    {
        SpeakerBrandTextBox.Focus();
    }

    private void SpeakerDetailsControl_KeyDown(object sender, KeyEventArgs e)
    {
    }

    private void SelectImageBtn_Click(object sender, RoutedEventArgs e)
    {
        if (DataContext is not WayConfiguration config) return;

        string imagePath = IoC.Get<ShowSelectPathDialog>()
            .Invoke(new SelectPathDialog.SelectPathDialogOptions(SelectPathDialog.SelectPathDialogMode.SelectFile)
            {
                Filter = "Image files (*.jpg, *.jpeg, *.jpe, *.jfif, *.png) | *.jpg; *.jpeg; *.jpe; *.jfif; *.png"
            }).SelectedPath;

        // A cancelled or empty selection yields a blank path, which leaves the current image
        // untouched.
        if (string.IsNullOrWhiteSpace(imagePath)) return;
        config.Parent.Image.SetCustomImage(imagePath, null);
    }

    private void ClearImageBtn_OnClick(object sender, RoutedEventArgs e)
    {
        if (DataContext is not WayConfiguration config) return;
        config.Parent.Image.SetCustomImage(null, null);
    }

    private void AddTapsBtn_OnClick(object sender, RoutedEventArgs e)
    {
        // Caps taps at five: once five exist, the click does nothing.
        if (DataContext is not WayConfiguration configuration || configuration.RatedPower.Tapses.Count >= 5)
            return;

        configuration.RatedPower.AddTaps();
    }

    private void RemoveTapsBtn_OnClick(object sender, RoutedEventArgs e)
    {
        // The clicked button's own DataContext is the taps row it belongs to, while the control's
        // DataContext supplies the owning configuration to remove it from.
        if (sender is not FrameworkElement { DataContext: RatedPowerTapsConfiguration tapsConfiguration })
            return;

        if (DataContext is not WayConfiguration configuration)
            return;

        configuration.RatedPower.RemoveTaps(tapsConfiguration);
    }
}
