/*
 * Code-behind for the GPIO load monitor view, which only loads its markup.
 */
namespace DalroVio.Audio.Models.Adau.UI.OttoCanali;

public partial class OttocanaliGpioLoadMonitor
{
    public OttocanaliGpioLoadMonitor() => InitializeComponent();
}
