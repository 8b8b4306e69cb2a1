/*
 * Code-behind for a touch panel settings popup; the constructor only loads its XAML markup.
 */
using System.Windows.Controls;

namespace Armonia.Workspace.Views.RubberBand.Design.PhysicalControls.Popups;

/// <summary>
/// Interaction logic for TouchPanelSettingsPopup.xaml
/// </summary>
public partial class TouchPanelSettingsPopup : UserControl
{
    public TouchPanelSettingsPopup()
    {
        InitializeComponent();
    }
}
