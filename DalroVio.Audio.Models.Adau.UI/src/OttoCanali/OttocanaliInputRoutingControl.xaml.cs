namespace DalroVio.Audio.Models.Adau.UI.OttoCanali;

using Audio.Models.Adau.OttoCanali;

/// <summary>
/// Logica di interazione per OttocanaliInputRoutingControl.xaml
/// </summary>
public partial class OttocanaliInputRoutingControl
{
    /// <summary>
    /// Code-behind only loads the XAML; the input routing view is defined in the markup.
    /// </summary>
    public OttocanaliInputRoutingControl()
    {
        InitializeComponent();
    }
}
