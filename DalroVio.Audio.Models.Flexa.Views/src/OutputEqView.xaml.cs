using DalroVio.Audio.Models.Flexa.ViewModels;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.Flexa.Views
{
    /// <summary>
    /// Interaction logic for OutputEqView.xaml
    /// </summary>
    public partial class OutputEqView : UserControl
    {
    }
}
