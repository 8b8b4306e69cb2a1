using System.Windows.Controls;

namespace Armonia.Workspace.Views.RubberBand.Tune;

/// <summary> TestSys </summary>
public partial class TestSys : UserControl
{
    /// <summary>
    /// Initializes a new instance of the <see cref="TestSys"/> class.
    /// </summary>
    public TestSys()
    {
        // Loads the XAML-defined layout; without this call the test panel stays empty.
        InitializeComponent();
    }
}
