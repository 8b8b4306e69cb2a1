using System.Windows.Controls;

namespace Armonia.Workspace.Views.RubberBand.Tune;

/// <summary> LineMutes </summary>
public partial class LineMutes : UserControl
{
    /// <summary>
    /// Initializes a new instance of the <see cref="LineMutes"/> class.
    /// </summary>
    public LineMutes()
    {
        // Builds the element tree declared in XAML; without it the panel shows nothing.
        InitializeComponent();
    }
}
