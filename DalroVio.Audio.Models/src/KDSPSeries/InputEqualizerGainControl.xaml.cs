/*
 * Code-behind for a user control whose only work here is loading its XAML through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace DalroVio.Audio.Models.KDSPSeries
{
    /// <summary>
    /// Interaction logic for InputEqualizerGainControl.xaml
    /// </summary>
    public partial class InputEqualizerGainControl : UserControl
    {
        public InputEqualizerGainControl()
        {
            InitializeComponent();
        }
    }
}
