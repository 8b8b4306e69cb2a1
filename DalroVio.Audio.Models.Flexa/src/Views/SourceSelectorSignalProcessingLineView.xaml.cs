/*
 * Code-behind for the signal processing line of the source selector; the constructor only loads
 * the layout defined in XAML.
 */
using System.Windows.Controls;

namespace DalroVio.Audio.Models.Flexa.Views
{
    /// <summary>
    /// Interaction logic for SourceSelectorSignalProcessingLineView.xaml
    /// </summary>
    public partial class SourceSelectorSignalProcessingLineView : UserControl
    {
        public SourceSelectorSignalProcessingLineView()
        {
            this.InitializeComponent();
        }
    }
}
