/*
 * Code-behind for a details user control that only loads its XAML markup, where all layout and
 * bindings are declared.
 */
#region

using System.Windows.Controls;

#endregion

namespace DalroVio.Audio.Extensions.HealthPlus.Views.DiagnosticsPart.ImpedanceComparerController;

/// <summary>
///     Logica di interazione per ImpedanceComparerController.Details.xaml
/// </summary>
public partial class Details : System.Windows.Controls.UserControl
{
    public Details()
    {
        // Loads the markup that supplies every visual element.
        InitializeComponent();
    }
}
