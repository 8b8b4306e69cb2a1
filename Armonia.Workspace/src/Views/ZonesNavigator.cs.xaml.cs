/*
 * WPF user control code-behind whose constructor only loads the markup-defined layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace Armonia.Workspace.Views
{
    /// <summary>
    /// Interaction logic for ZonesNavigator.xaml
    /// </summary>
    public partial class ZonesNavigator : UserControl
    {
        public ZonesNavigator()
        {
            // Builds the XAML-declared content; without this call the control would render empty.
            this.InitializeComponent();
        }
    }
}
