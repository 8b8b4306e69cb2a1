/*
 * Code-behind for a WPF user control with no logic of its own; its layout and bindings come from
 * its XAML markup.
 */
#region

using System.Windows.Controls;

#endregion

namespace DalroVio.Audio.Extensions.HealthPlus.Views.Buttons;

/// <summary>
///     Interaction logic for HealthPlusModel.xaml
/// </summary>
public partial class HealthPlusModel : System.Windows.Controls.UserControl
{
    #region Constructors

    public HealthPlusModel()
    {
        // Loads the XAML content; without this call the control has no visual tree.
        InitializeComponent();
    }

    #endregion
}
