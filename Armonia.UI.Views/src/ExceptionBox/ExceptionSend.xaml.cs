using System.Windows;
using System.Windows.Controls;

namespace Armonia.UI.Views.ExceptionBox
{
    /// <summary>
    /// Logica di interazione per ExceptionSend.xaml
    /// </summary>
    public partial class ExceptionSend : Window
    {
        public ExceptionSend()
        {
            // Must run first, since it creates the named controls from the XAML.
            InitializeComponent();
        }
    }
}
