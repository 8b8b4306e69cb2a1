using System.Windows;

namespace Armonia.Workspace.Views.RubberBand.Tune.EqSub;

/// <summary> EqMissmatchMessageBox </summary>
public partial class EqMissmatchMessageBox : Window
{
    /// <summary>
    /// Initializes a new instance of the <see cref="EqMissmatchMessageBox"/> class.
    /// </summary>
    public EqMissmatchMessageBox()
    {
        // Builds the dialog's XAML content before the window is shown, so its named controls
        // exist.
        InitializeComponent();
    }
}
