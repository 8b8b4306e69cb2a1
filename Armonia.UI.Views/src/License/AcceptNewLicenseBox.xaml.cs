using System.Windows;
using System.Windows.Controls;

namespace Armonia.UI.Views.License
{
    /// <summary>
    /// Logica di interazione per AcceptNewLicenseBox.xaml
    /// </summary>
    public partial class AcceptNewLicenseBox : Window
    {             
        /// <summary>
        /// Must run first, since it creates the named buttons from the XAML.
        /// </summary>
        public AcceptNewLicenseBox()
        {
            InitializeComponent();
        }
    }
}
