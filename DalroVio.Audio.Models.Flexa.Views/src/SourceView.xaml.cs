using System.Windows.Controls;

namespace DalroVio.Audio.Models.Flexa.Views
{
    /// <summary>
    /// Interaction logic for SourceView.xaml
    /// </summary>
    public partial class SourceView : UserControl
    {
        /// <summary>
        /// Layout lives entirely in the XAML.
        /// </summary>
        public SourceView()
        {
            InitializeComponent();
        }
    }
}
