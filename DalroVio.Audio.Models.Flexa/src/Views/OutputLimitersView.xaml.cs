using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.Flexa.Views
{
    /// <summary>
    /// Interaction logic for OutputLimitersView.xaml
    /// </summary>
    public partial class OutputLimitersView : UserControl
    {
        /// <summary>
        /// Caliburn.Micro pairs this view with its view model by name; renaming the class breaks
        /// that.
        /// </summary>
        public OutputLimitersView()
        {
        }
    }
}
