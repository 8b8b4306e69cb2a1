using System.Windows.Controls;

namespace DalroVio.Audio.Models.Adau.Equalizers;

/// <summary>
/// Channel gain tab of DalroVio.Audio.Models.Adau.UI's OttoCanali details (the amplifier is the DataContext).
/// </summary>
public partial class OttoCanaliChannelsGainHControl : UserControl
{
    public OttoCanaliChannelsGainHControl()
    {
        InitializeComponent();
    }
}
