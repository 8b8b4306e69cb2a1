using System.Windows.Controls;

namespace Armonia.Workspace.Views.RubberBand.Design;

/// <summary> PositionSettings </summary>
public partial class PositionSettings : UserControl
{
    /// <summary>
    /// Initializes a new instance of the <see cref="PositionSettings"/> class.
    /// </summary>
    public PositionSettings()
    {
        // Loads the declared XAML elements so the named position controls exist for binding.
        InitializeComponent();
    }
}
