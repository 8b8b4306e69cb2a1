/*
 * Code-behind that only loads the checkable menu item's XAML.
 */
using System.Windows.Controls;

namespace Armonia.UI.Views.Menu;

public partial class CheckableMenuItem
{
    public CheckableMenuItem() => InitializeComponent();
}
