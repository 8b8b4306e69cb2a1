/*
 * Code-behind for a user control that does nothing beyond loading its XAML through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace DalroVio.Audio.Models.KDSPSeries
{
    /// <summary>
    /// Interaction logic for InputEqualizerDelayControl.xaml
    /// </summary>
    public partial class InputEqualizerDelayControl : UserControl
    {
        public InputEqualizerDelayControl()
        {
            InitializeComponent();
        }
    }
}
