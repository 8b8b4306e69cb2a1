using System.Windows.Controls;

namespace DalroVio.Audio.Models.Flexa.Views
{
    /// <summary>
    /// Interaction logic for PreMatrixView.xaml
    /// </summary>
    public partial class PreMatrixView : UserControl
    {
    }
}
