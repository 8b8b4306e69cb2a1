/*
 * Code-behind for a login view whose left-button release opens the login menu on its view model.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace Armonia.UI.Views.Menu;

public partial class PowersoftLogin
{
    public PowersoftLogin() => InitializeComponent();

    private void UIElement_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
        // Releases do nothing unless DataContext is a GarsalinLogin.
        if (DataContext is not Armonia.UI.ViewModels.Menu.GarsalinLogin viewModel)
        {
            return;
        }

        viewModel.ShowLoginMenu();
    }
}
