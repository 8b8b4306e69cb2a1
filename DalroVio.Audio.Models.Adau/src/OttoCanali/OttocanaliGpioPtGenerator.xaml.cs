using System.Windows.Controls;

namespace DalroVio.Audio.Models.Adau.OttoCanali;
/// <summary>
/// Interaction logic for OttocanaliGpioPtGenerator.xaml
/// </summary>
public partial class OttocanaliGpioPtGenerator : UserControl
{
    public OttocanaliGpioPtGenerator()
    {
        // Loads the XAML, which holds only an empty Grid, so nothing is drawn.
        InitializeComponent();
    }
}
