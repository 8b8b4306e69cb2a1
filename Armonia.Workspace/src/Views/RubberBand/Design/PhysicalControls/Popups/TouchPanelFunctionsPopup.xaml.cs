/*
 * Code-behind for a touch panel functions popup; the constructor only loads its XAML markup.
 */
using System.Windows.Controls;

namespace Armonia.Workspace.Views.RubberBand.Design.PhysicalControls.Popups;

/// <summary>
/// Interaction logic for TouchPanelFunctionsPopup.xaml
/// </summary>
public partial class TouchPanelFunctionsPopup : UserControl
{
    public TouchPanelFunctionsPopup()
    {
        InitializeComponent();
    }
}
