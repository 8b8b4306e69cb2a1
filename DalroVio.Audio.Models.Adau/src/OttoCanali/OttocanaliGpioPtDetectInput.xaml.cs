using System.Windows.Controls;

namespace DalroVio.Audio.Models.Adau.OttoCanali;
/// <summary>
/// Interaction logic for OttocanaliGpioPtDetectInput.xaml
/// </summary>
public partial class OttocanaliGpioPtDetectInput : UserControl
{
    public OttocanaliGpioPtDetectInput()
    {
        // Builds the tree from XAML; its only content is an empty Grid.
        InitializeComponent();
    }
}
