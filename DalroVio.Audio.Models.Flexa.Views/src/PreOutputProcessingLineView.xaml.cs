using DalroVio.Audio.Models.Flexa.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.Flexa.Views
{
    /// <summary>
    /// Interaction logic for PreOutputProcessingLineView.xaml
    /// </summary>
    public partial class PreOutputProcessingLineView : UserControl
    {
    }
}
