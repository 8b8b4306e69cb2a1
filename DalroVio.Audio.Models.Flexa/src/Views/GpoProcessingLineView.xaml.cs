using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.Flexa.Views
{
    /// <summary>
    /// Interaction logic for GpoProcessingLineView.xaml
    /// </summary>
    public partial class GpoProcessingLineView : UserControl
    {
        /// <summary>
        /// Caliburn.Micro pairs this view with its view model by name; keep the class name matching
        /// that view model.
        /// </summary>
        public GpoProcessingLineView()
        {
        }
    }
}
