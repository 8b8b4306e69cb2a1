using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.Flexa.Views
{
    /// <summary>
    /// Interaction logic for WayOutputView.xaml
    /// </summary>
    public partial class WayOutputView : UserControl
    {
    }
}
