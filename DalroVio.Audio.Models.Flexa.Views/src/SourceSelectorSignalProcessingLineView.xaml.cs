/*
 * Code-behind for the source selector line view; all layout and bindings come from the XAML loaded
 * in the constructor.
 */
using System.Windows.Controls;

namespace DalroVio.Audio.Models.Flexa.Views
{
    /// <summary>
    /// Interaction logic for SourceSelectorSignalProcessingLineView.xaml
    /// </summary>
    public partial class SourceSelectorSignalProcessingLineView : UserControl
    {
        #region Constructors

        public SourceSelectorSignalProcessingLineView()
        {
            InitializeComponent();
        }
        #endregion
    }
}
