/*
 * Code-behind for a StackPanel whose children are declared in XAML.
 */
using System.Windows.Controls;

namespace Armonia.UI.Views.StatusBar
{
    public partial class SaveStatusBarItem : StackPanel
    {
        public SaveStatusBarItem()
        {
            InitializeComponent();
        }
    }
}
