using System.Windows.Controls;

namespace DalroVio.Audio.Models.Speaker.Views;

/// <summary>
/// Interaction logic for SpeakerEqualizer.xaml
/// </summary>
public partial class SpeakerEqualizer : UserControl
{
    /// <summary>
    /// Empty code-behind; the gain and delay controls are declared in XAML.
    /// </summary>
    public SpeakerEqualizer()
    {
        InitializeComponent();
    }
}
