using System.Windows.Controls;

namespace Armonia.Workspace.Views.RubberBand.Design.PhysicalControls;

/// <summary>
/// Interaction logic for PrioritySourceGpi.xaml
/// </summary>
public partial class PrioritySourceGpi : UserControl
{
    public PrioritySourceGpi()
    {
        // Layout and bindings come from the XAML.
        InitializeComponent();
    }
}
