using System.Windows;
using System.Windows.Controls;

namespace Armonia.UI.Views.ExceptionBox
{
    /// <summary>
    /// Logica di interazione per ExceptionBox.xaml
    /// </summary>
    public partial class ExceptionBox : Window
    {
        public ExceptionBox()
        {
            // Must run first, since it creates the named controls from the XAML.
            InitializeComponent();
        }
    }
}
