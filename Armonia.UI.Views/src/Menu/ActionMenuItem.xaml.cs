using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Armonia.UI.Views.Menu;

public partial class ActionMenuItem
{
    public ActionMenuItem() => InitializeComponent();

    /// <summary>
    /// Swallowing the press on an item with entries stops a click from toggling the submenu that
    /// hover already controls.
    /// </summary>
    private void ActionMenuItem_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        if (sender is not ActionMenuItem menuItem)
        {
            return;
        }

        //Visualizza il submenu solo se contiene degli elementi
        if (menuItem.Items.Count != 0)
        {
            e.Handled = true;
        }
    }

    private void ActionMenuItem_OnMouseEnter(object sender, MouseEventArgs e)
    {
        if (sender is not ActionMenuItem menuItem)
        {
            return;
        }

            //Visualizza il submenu solo se contiene degli elementi
        if (menuItem.Items.Count != 0)
        {

            // Only items with entries open on hover; leaf items keep normal click behaviour.
            menuItem.IsSubmenuOpen = true;
        }    
    }

    private void ActionMenuItem_OnMouseLeave(object sender, MouseEventArgs e)
    {
        if (sender is not ActionMenuItem menuItem)
        {
            return;
        }

            //Visualizza il submenu solo se contiene degli elementi
        if (menuItem.Items.Count != 0)
        {
            // Closes on leave under the same rule, so hover alone drives the submenu.
            menuItem.IsSubmenuOpen = false;
        }
    }
}
