using System.Windows.Controls;

namespace DalroVio.Audio.Models.Adau.OttoCanali;
/// <summary>
/// Interaction logic for OttocanaliGpioLoadMonitor.xaml
/// </summary>
public partial class OttocanaliGpioLoadMonitor : UserControl
{
    public OttocanaliGpioLoadMonitor()
    {
        // Loads the XAML, which holds only an empty Grid, so nothing is drawn.
        InitializeComponent();
    }
}
