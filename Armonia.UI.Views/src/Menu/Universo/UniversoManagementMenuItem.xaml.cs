/*
 * Code-behind that only loads this management menu item's XAML.
 */
namespace Armonia.UI.Views.Menu.Universo;

public partial class UniversoManagementMenuItem
{
    public UniversoManagementMenuItem()
    {
        InitializeComponent();
    }
}
