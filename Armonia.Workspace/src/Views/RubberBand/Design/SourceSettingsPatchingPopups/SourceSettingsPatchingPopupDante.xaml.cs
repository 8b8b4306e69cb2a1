/*
 * Code-behind for a Dante source settings patching popup; its constructor only builds the control
 * from XAML markup.
 */
using System.Windows.Controls;

namespace Armonia.Workspace.Views.RubberBand.Design.SourceSettingsPatchingPopups;

/// <summary>
/// Interaction logic for SourceSettingsPatchingPopupDante.xaml
/// </summary>
public partial class SourceSettingsPatchingPopupDante : UserControl
{
    public SourceSettingsPatchingPopupDante()
    {
        InitializeComponent();
    }
}
