using System.Windows.Controls;

namespace Armonia.Workspace.Views.RubberBand.Tune;

/// <summary>MuteSolo</summary>
public partial class MuteSolo : UserControl
{
    /// <summary>
    /// Initializes a new instance of the <see cref="MuteSolo"/> class.
    /// </summary>
    public MuteSolo()
    {
        // Loads the XAML markup so that named controls exist before any binding happens.
        InitializeComponent();
    }
}
