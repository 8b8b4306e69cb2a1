/*
 * Code-behind with no logic beyond building the view from its XAML in InitializeComponent.
 */
namespace DalroVio.Audio.Models.KDSPSeries
{
    using System.Windows;
    using System.Windows.Controls;
    
    public partial class KDSPGpoPtGenerator : UserControl
    {    
        public KDSPGpoPtGenerator()
        {
            InitializeComponent();
        }
    }
}
