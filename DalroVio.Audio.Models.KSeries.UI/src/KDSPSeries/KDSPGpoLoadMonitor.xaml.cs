/*
 * Code-behind whose only work is building the view from its XAML in InitializeComponent.
 */
namespace DalroVio.Audio.Models.KDSPSeries
{
    using System.Windows;
    using System.Windows.Controls;
    
    public partial class KDSPGpoLoadMonitor : UserControl
    {    
        public KDSPGpoLoadMonitor()
        {
            InitializeComponent();
        }
    }
}
