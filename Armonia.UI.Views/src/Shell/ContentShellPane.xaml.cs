/*
 * Code-behind for a pane whose layout and bindings are defined in its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;

namespace Armonia.UI.Views.Shell
{
    /// <summary>
    /// Interaction logic for ContentShellPane.xaml
    /// </summary>
    public partial class ContentShellPane : UserControl
    {
        public ContentShellPane()
        {
            // Loads the elements declared in the XAML; without this call the pane shows nothing.
            InitializeComponent();
        }
    }
}
