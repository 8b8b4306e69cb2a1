using System.Windows;
using System.Windows.Controls;

namespace Armonia.ContextMenuSample1
{
    /// <summary>
    /// Interaction logic for View.xaml
    /// </summary>
    public partial class View : UserControl
    {
        public View()
        {
            // Loads View.xaml, which declares an empty UserControl, so the view shows nothing.
            InitializeComponent();
        }
    }
}
