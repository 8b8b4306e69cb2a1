/*
 * Code-behind whose constructor just loads the view's XAML content through InitializeComponent.
 */
namespace DalroVio.Audio.Models.KDSPSeries
{
    using System.Windows;
    using System.Windows.Controls;
    
    public partial class KDSPGpoPtDetectOutput : UserControl
    {    
        public KDSPGpoPtDetectOutput()
        {
            InitializeComponent();
        }
    }
}
