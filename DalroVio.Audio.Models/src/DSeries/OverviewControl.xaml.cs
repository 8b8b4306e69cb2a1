/*
 * Code-behind for a WPF user control whose constructor only loads its XAML through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;


namespace DalroVio.Audio.Models.DSeries {
    /// <summary>
    /// Interaction logic for OverviewControl.xaml
    /// </summary>
    public partial class OverviewControl : System.Windows.Controls.UserControl {
        public OverviewControl() {
            InitializeComponent();
        }
      
    }
}
