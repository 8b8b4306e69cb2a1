using System.Windows.Controls;

namespace Armonia.Workspace.Views.RubberBand.Design.PhysicalControls;

/// <summary>
/// Interaction logic for SourceSelector.xaml
/// </summary>
public partial class SourceSelector : UserControl
{
    public SourceSelector()
    {
        // Layout and bindings come from the XAML.
        InitializeComponent();
    }
}
