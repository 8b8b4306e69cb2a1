/*
 * Code-behind for a user control whose content is defined entirely in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Armonia.UI.Views.Shell
{
    public partial class EntityViewShellPane : UserControl
    {
        public EntityViewShellPane()
        {
            InitializeComponent();
        }
    }
}
