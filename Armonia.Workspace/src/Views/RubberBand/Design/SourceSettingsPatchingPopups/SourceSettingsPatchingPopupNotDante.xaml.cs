/*
 * Code-behind for the non-Dante source settings patching popup; its constructor only builds the
 * control from XAML markup.
 */
using System.Windows.Controls;

namespace Armonia.Workspace.Views.RubberBand.Design.SourceSettingsPatchingPopups;

/// <summary>
/// Interaction logic for SourceSettingsPatchingPopupNotDante.xaml
/// </summary>
public partial class SourceSettingsPatchingPopupNotDante : UserControl
{
    public SourceSettingsPatchingPopupNotDante()
    {
        InitializeComponent();
    }
}
