/*
 * Code-behind for a WPF window; its constructor only loads the XAML-defined content.
 */
using System.Windows;

namespace DalroVio.Audio.Controls.Views
{
    /// <summary>
    /// Interaction logic for ManageUniversoDevicesView.xaml
    /// </summary>
    public partial class ManageUniversoDevicesView : Window
    {
        public ManageUniversoDevicesView()
        {
            InitializeComponent();
        }
    }
}
