using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.Flexa.Views
{
    /// <summary>
    /// Interaction logic for PreMatrixView.xaml
    /// </summary>
    public partial class PreMatrixView : UserControl
    {
        /// <summary>
        /// Caliburn.Micro resolves this view from the view model's name, so the class name must
        /// keep matching.
        /// </summary>
        public PreMatrixView()
        {
        }
    }
}
