/*
 * Code-behind for a window whose constructor only loads its XAML markup.
 */
namespace Armonia.UI.Views.About
{
    using System.Windows;

    public partial class AboutBox : Window
    {
        public AboutBox()
        {
            this.InitializeComponent();
        }
    }
}
