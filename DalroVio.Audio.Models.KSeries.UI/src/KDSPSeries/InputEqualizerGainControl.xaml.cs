/*
 * Code-behind for a gain control; it only loads its XAML layout.
 */
using System.Windows.Controls;

namespace DalroVio.Audio.Models.KDSPSeries {
    public partial class InputEqualizerGainControl : UserControl {
        public InputEqualizerGainControl() => InitializeComponent();
    }
}
