using System.Windows.Controls;

namespace Armonia.Workspace.Views.RubberBand.Design.PhysicalControls;

/// <summary>
/// Interaction logic for TouchPanel.xaml
/// </summary>
public partial class TouchPanel : UserControl
{
    public TouchPanel()
    {
        // Layout and bindings come from the XAML.
        InitializeComponent();
    }
}
