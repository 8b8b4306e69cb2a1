/*
 * Code-behind for a Grid whose layout is declared in XAML.
 */
using System.Windows.Controls;

namespace Armonia.UI.Views.StatusBar
{
    public partial class LoginStatusBarItem : Grid
    {
        public LoginStatusBarItem()
        {
            InitializeComponent();
        }
    }
}
