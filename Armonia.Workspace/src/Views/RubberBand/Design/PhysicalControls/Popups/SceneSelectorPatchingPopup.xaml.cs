/*
 * Code-behind for a scene selector patching popup; its constructor only builds the control from
 * its XAML markup.
 */
using System.Windows.Controls;

namespace Armonia.Workspace.Views.RubberBand.Design.PhysicalControls.Popups;

/// <summary>
/// Interaction logic for SceneSelectorPatchingPopup.xaml
/// </summary>
public partial class SceneSelectorPatchingPopup : UserControl
{
    public SceneSelectorPatchingPopup()
    {
        InitializeComponent();
    }
}
