/*
 * Code-behind that only loads this menu item's XAML.
 */
namespace Armonia.UI.Views.Menu.Universo;

public partial class UniversoMenuItem
{
    public UniversoMenuItem()
    {
        InitializeComponent();
    }
}
