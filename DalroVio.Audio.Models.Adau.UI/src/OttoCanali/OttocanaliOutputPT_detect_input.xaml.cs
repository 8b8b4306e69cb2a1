namespace DalroVio.Audio.Models.Adau.UI.OttoCanali;

/// <summary>
/// Logica di interazione per OttocanaliGpioPtDetectInput.xaml
/// </summary>
public partial class OttocanaliGpioPtDetectInput
{
    /// <summary>
    /// Code-behind only loads the XAML; pilot-tone detection on inputs is defined in the markup.
    /// </summary>
    public OttocanaliGpioPtDetectInput() => InitializeComponent();
}
