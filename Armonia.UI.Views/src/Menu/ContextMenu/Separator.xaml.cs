using System.Windows;
using System.Windows.Controls;

namespace Armonia.UI.Views.Menu.ContextMenu
{
    /// <summary>
    /// Logica di interazione per Separator.xaml
    /// </summary>
    public partial class Separator : System.Windows.Controls.Separator
    {
        public Separator()
        {
            // Applies Separator.xaml; skipping it leaves the divider without its markup.
            InitializeComponent();
        }
    }
}
