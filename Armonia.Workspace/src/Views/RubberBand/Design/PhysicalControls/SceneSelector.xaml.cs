using System.Windows.Controls;

namespace Armonia.Workspace.Views.RubberBand.Design.PhysicalControls;

/// <summary>
/// Interaction logic for SceneSelector.xaml
/// </summary>
public partial class SceneSelector : UserControl
{
    public SceneSelector()
    {
        // Layout and bindings come from the XAML.
        InitializeComponent();
    }
}
