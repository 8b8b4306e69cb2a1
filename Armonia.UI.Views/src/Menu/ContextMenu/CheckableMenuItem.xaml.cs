/*
 * Code-behind for a checkable menu item deriving from WPF MenuItem; its constructor only loads the
 * XAML-defined content through InitializeComponent.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;

namespace Armonia.UI.Views.Menu.ContextMenu
{
    public partial class CheckableMenuItem : System.Windows.Controls.MenuItem
    {
        #region Constructors

        public CheckableMenuItem()
        {
            InitializeComponent();
        }

        #endregion Constructors
    }
}
