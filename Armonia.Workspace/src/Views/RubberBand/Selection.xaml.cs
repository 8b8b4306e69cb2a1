using System.Windows.Controls;

namespace Armonia.Workspace.Views.RubberBand;

/// <summary>
/// Logica di interazione per Selection.xaml
/// </summary>
public partial class Selection : UserControl
{
    #region Public Constructors

    /// <summary>
    /// Only loads the XAML; the overlay has no code-behind logic.
    /// </summary>
    public Selection ()
    {
        InitializeComponent ();
    }

    #endregion
}
