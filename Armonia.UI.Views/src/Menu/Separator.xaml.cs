/*
 * Code-behind that only loads the separator's XAML.
 */
namespace Armonia.UI.Views.Menu;

public partial class Separator
{
    public Separator() => InitializeComponent();
}
