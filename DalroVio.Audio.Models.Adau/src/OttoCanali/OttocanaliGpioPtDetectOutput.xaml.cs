using System.Windows.Controls;

namespace DalroVio.Audio.Models.Adau.OttoCanali;
/// <summary>
/// Interaction logic for OttocanaliGpioPtDetectOutput.xaml
/// </summary>
public partial class OttocanaliGpioPtDetectOutput : UserControl
{
    public OttocanaliGpioPtDetectOutput()
    {
        // Loads the XAML layout, which is just an empty Grid.
        InitializeComponent();
    }
}
