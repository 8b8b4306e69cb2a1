/*
 * Code-behind that only loads the menu item's XAML.
 */
namespace Armonia.UI.Views.Menu;

public partial class MenuItem
{
    public MenuItem() => InitializeComponent();
}
