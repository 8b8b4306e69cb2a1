using System.Windows.Controls;

namespace DalroVio.Audio.Models.Adau.Equalizers;

/// <summary>
/// Channel gain tab of 126's OttoCanali details (the amplifier is the DataContext).
/// </summary>
public partial class OttoCanaliChannelsGainHControl : UserControl
{
    public OttoCanaliChannelsGainHControl()
    {
        InitializeComponent();
    }
}
