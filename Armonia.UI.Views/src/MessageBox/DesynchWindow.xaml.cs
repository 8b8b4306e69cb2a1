/*
 * Code-behind for a window whose constructor only builds its XAML-defined content.
 */
using System.Windows;

namespace Armonia.UI.Views.MessageBox
{
    public partial class DesynchWindow
    {
        public DesynchWindow()
        {
            InitializeComponent();
        }
    }
}
