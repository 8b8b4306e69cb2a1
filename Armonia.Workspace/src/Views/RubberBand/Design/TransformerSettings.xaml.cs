/*
 * Code-behind for transformer settings; closing a combo box drop-down tells the view model to
 * apply its global tap.
 */
using System;
using System.Windows.Controls;
using TransformerSettingsViewModel = Armonia.Workspace.ViewModels.RubberBand.Design.TransformerSettings;

namespace Armonia.Workspace.Views.RubberBand.Design;

/// <summary>
/// Interaction logic for TransformerSettings.xaml
/// </summary>
public partial class TransformerSettings : UserControl
{
    public TransformerSettings()
    {
        InitializeComponent();
    }

    private void ComboBox_OnDropDownClosed(object sender, EventArgs e)
    {
        // If the DataContext is null or any other type, the handler does nothing.
        if(DataContext is not TransformerSettingsViewModel transformerSettingsViewModel) return;
        transformerSettingsViewModel.ApplyGlobalTap();
    }
}
