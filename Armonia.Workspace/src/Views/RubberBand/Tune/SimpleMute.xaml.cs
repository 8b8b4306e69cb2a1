using System.Windows.Controls;

namespace Armonia.Workspace.Views.RubberBand.Tune;

/// <summary>SimpleMute</summary>
public partial class SimpleMute : UserControl
{
    /// <summary>
    /// Initializes a new instance of the <see cref="SimpleMute"/> class.
    /// </summary>
    public SimpleMute()
    {
        // Builds the XAML content first, so the named elements can be bound later.
        InitializeComponent();
    }
}
