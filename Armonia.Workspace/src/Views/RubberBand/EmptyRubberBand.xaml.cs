using System.Windows.Controls;

namespace Armonia.Workspace.Views.RubberBand;

/// <summary>
/// Logica di interazione per EmptyRubberBand.xaml
/// </summary>
public partial class EmptyRubberBand : UserControl
{
    #region Public Constructors

    /// <summary>
    /// Only loads the XAML; the control has no code-behind logic.
    /// </summary>
    public EmptyRubberBand()
    {
        InitializeComponent();
    }

    #endregion
}
