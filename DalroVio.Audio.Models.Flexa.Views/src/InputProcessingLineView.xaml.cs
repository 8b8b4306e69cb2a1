using System.Windows.Controls;

namespace DalroVio.Audio.Models.Flexa.Views
{
    /// <summary>
    /// Interaction logic for InputProcessingLineView.xaml
    /// </summary>
    public partial class InputProcessingLineView : UserControl
    {
    }
}
