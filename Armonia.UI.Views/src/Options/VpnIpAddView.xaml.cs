/*
 * Code-behind for a plain WPF Window, not an InteractionWindow, whose constructor loads its XAML
 * layout.
 */
using System.Windows;
using System.Windows.Controls;
using DalroVio.Controls;

namespace Armonia.UI.Views.Options
{
    public partial class VpnIpAddView : Window
    {
        public VpnIpAddView()
        {
            InitializeComponent();
        }
    }
}
