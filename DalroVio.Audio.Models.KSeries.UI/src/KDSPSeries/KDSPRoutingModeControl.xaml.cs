/*
 * WPF user control code-behind whose constructor only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace DalroVio.Audio.Models.KDSPSeries
{
    public partial class KDSPRoutingModeControl : UserControl
    {
        public KDSPRoutingModeControl()
        {
            InitializeComponent();
        }
    }
}
