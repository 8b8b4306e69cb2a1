/*
 * Code-behind for a WPF user control that only loads its XAML markup; all visuals and bindings are
 * defined there.
 */
#region

using System.Windows.Controls;

#endregion

namespace DalroVio.Audio.Extensions.HealthPlus.Views.Buttons;

/// <summary>
///     Interaction logic for MainsView.xaml
/// </summary>
public partial class MainsView : System.Windows.Controls.UserControl
{
    #region Constructors

    public MainsView()
    {
        // Builds the control's contents from its markup.
        InitializeComponent();
    }

    #endregion
}
