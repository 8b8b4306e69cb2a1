/*
 * Code-behind for a plain window whose content is defined entirely in its XAML. The constructor
 * only loads that markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Armonia.UI.Views.MessageBox
{
    /// <summary>
    /// Interaction logic for DesyncMessageBox.xaml
    /// </summary>
    public partial class DesyncMessageBox : Window
    {
        public DesyncMessageBox()
        {
            InitializeComponent();
        }
    }
}
