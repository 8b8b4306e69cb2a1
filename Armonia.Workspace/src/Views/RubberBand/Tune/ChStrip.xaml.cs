using System.Windows.Controls;

namespace Armonia.Workspace.Views.RubberBand.Tune;

/// <summary> ChStrip </summary>
public partial class ChStrip : UserControl
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ChStrip"/> class.
    /// </summary>
    public ChStrip()
    {
    }
}
