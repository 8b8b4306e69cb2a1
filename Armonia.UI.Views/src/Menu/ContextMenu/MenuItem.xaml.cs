using System.Windows;
using System.Windows.Controls;

namespace Armonia.UI.Views.Menu.ContextMenu
{
    /// <summary>
    /// Logica di interazione per MenuItem.xaml
    /// </summary>
    public partial class MenuItem : System.Windows.Controls.MenuItem
    {
        public MenuItem()
        {
            // Applies MenuItem.xaml; skipping it leaves the item without its markup.
            InitializeComponent();
        }
    }
}
