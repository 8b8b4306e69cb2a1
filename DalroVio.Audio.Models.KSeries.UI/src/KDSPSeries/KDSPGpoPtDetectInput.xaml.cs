/*
 * Code-behind that only builds this view's content from its XAML through InitializeComponent.
 */
namespace DalroVio.Audio.Models.KDSPSeries
{
    using System.Windows;
    using System.Windows.Controls;
    
    public partial class KDSPGpoPtDetectInput : UserControl
    {    
        public KDSPGpoPtDetectInput()
        {
            InitializeComponent();
        }
    }
}
