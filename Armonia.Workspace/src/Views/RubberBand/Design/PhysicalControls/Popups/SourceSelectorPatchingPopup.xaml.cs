/*
 * Code-behind for a source selector patching popup; its constructor only builds the control from
 * its XAML markup.
 */
using System.Windows.Controls;

namespace Armonia.Workspace.Views.RubberBand.Design.PhysicalControls.Popups;

/// <summary>
/// Interaction logic for SourceSelectorPatchingPopup.xaml
/// </summary>
public partial class SourceSelectorPatchingPopup : UserControl
{
    public SourceSelectorPatchingPopup()
    {
        InitializeComponent();
    }
}
