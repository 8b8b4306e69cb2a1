/*
 * Code-behind for a window; constructing it only loads the XAML-defined content.
 */
namespace Armonia.UI.Views.AutoUpdateMessageBox
{
    using System.Windows;

    public partial class AutoUpdateMessageBox : Window
    {
        public AutoUpdateMessageBox()
        {
            this.InitializeComponent();
        }
    }
}
