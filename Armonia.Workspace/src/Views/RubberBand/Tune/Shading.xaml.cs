using System.Windows.Controls;

namespace Armonia.Workspace.Views.RubberBand.Tune;

/// <summary>Shading</summary>
public partial class Shading : UserControl
{
    /// <summary>
    /// Initializes a new instance of the <see cref="Shading"/> class.
    /// </summary>
    public Shading()
    {
        // Creates the controls declared in XAML; skipping this leaves named fields null.
        InitializeComponent();
    }
}
