using System.Windows;
using System.Windows.Controls;

namespace Armonia.UI.Views.License
{
    /// <summary>
    /// Logica di interazione per LicenseBox.xaml
    /// </summary>
    public partial class LicenseBox : Window
    {
        /// <summary>
        /// Must run first, since it creates the named fields from the XAML.
        /// </summary>
        public LicenseBox()
        {
            InitializeComponent();
        }
    }
}
