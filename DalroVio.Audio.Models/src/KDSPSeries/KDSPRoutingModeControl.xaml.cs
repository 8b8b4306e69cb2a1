/*
 * Code-behind for a WPF user control whose constructor only loads the control's XAML-defined
 * content through InitializeComponent, with no further logic.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.KAESOP;
using DalroVio.Audio.Controls;
using DalroVio.Audio.Windows;
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.KDSPSeries
{
    /// <summary>
    /// Interaction logic for KDSPRoutingModeControl.xaml
    /// </summary>
    public partial class KDSPRoutingModeControl : UserControl
    {
        public KDSPRoutingModeControl()
        {
            this.InitializeComponent();
        }
    }
}
