/*
 * Code-behind for a delay control; it only loads its XAML layout.
 */
using System.Windows.Controls;

namespace DalroVio.Audio.Models.KDSPSeries {
    public partial class InputEqualizerDelayControl : UserControl {

        public InputEqualizerDelayControl() => InitializeComponent();
    }
}
