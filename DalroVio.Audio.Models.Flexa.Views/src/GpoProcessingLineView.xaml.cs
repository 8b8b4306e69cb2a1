using System.Windows.Controls;

namespace DalroVio.Audio.Models.Flexa.Views
{
    /// <summary>
    /// Interaction logic for GpoProcessingLineView.xaml
    /// </summary>
    public partial class GpoProcessingLineView : UserControl
    {
    }
}
