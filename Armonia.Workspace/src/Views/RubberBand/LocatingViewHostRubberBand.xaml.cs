using System.Windows.Controls;

namespace Armonia.Workspace.Views.RubberBand;

/// <summary>
/// Logica di interazione per LocatingViewHostRubberBand.xaml
/// </summary>
public partial class LocatingViewHostRubberBand : UserControl
{
    #region Public Constructors

    /// <summary>
    /// Only loads the XAML; all content is defined in markup.
    /// </summary>
    public LocatingViewHostRubberBand ()
    {
        InitializeComponent ();
    }

    #endregion
}
