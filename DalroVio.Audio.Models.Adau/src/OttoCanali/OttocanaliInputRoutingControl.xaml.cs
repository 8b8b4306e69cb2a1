using System.Windows.Controls;

namespace DalroVio.Audio.Models.Adau.OttoCanali;
/// <summary>
/// Interaction logic for OttocanaliInputRoutingControl.xaml
/// </summary>
public partial class OttocanaliInputRoutingControl : UserControl
{
    public OttocanaliInputRoutingControl()
    {
        // Must run first; rectangleCH1, comboBoxAES3ChannelSource and the other named fields are
        // null until then.
        InitializeComponent();
    }
}
