namespace DalroVio.Audio.Models.Adau.UI.OttoCanali;

/// <summary>
/// Logica di interazione per OttocanaliGpioPtDetectOutput.xaml
/// </summary>
public partial class OttocanaliGpioPtDetectOutput
{
    /// <summary>
    /// Code-behind only loads the XAML; pilot-tone detection on outputs is defined in the markup.
    /// </summary>
    public OttocanaliGpioPtDetectOutput() => InitializeComponent();
}
