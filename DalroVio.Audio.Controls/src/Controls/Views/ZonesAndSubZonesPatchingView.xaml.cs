/*
 * WPF user control whose constructor just loads its XAML layout.
 */
using System.Windows.Controls;

namespace DalroVio.Audio.Controls.Views
{
    public partial class ZonesAndSubZonesPatchingView : UserControl
    {
        public ZonesAndSubZonesPatchingView()
        {
            InitializeComponent();
        }
    }
}
