using System.Windows.Controls;

namespace Armonia.Workspace.Views.RubberBand.Design.PhysicalControls;

/// <summary>
/// Interaction logic for BasicGpi.xaml
/// </summary>
public partial class BasicGpi : UserControl
{
    public BasicGpi()
    {
        // Layout and bindings come from the XAML.
        InitializeComponent();
    }
}
