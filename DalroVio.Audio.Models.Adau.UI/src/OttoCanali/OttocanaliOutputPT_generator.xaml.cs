namespace DalroVio.Audio.Models.Adau.UI.OttoCanali;

/// <summary>
/// Logica di interazione per OttocanaliGpioPtGenerator.xaml
/// </summary>
public partial class OttocanaliGpioPtGenerator
{
    /// <summary>
    /// Code-behind only loads the XAML; the pilot-tone generator view is defined in the markup.
    /// </summary>
    public OttocanaliGpioPtGenerator() => InitializeComponent();
}
