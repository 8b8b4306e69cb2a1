using System.Windows.Controls;

namespace DalroVio.Audio.Models.Speaker.Views;

/// <summary>
/// Interaction logic for SpeakerMateView.xaml
/// </summary>
public partial class SpeakerMateView : UserControl
{
    /// <summary>
    /// Empty code-behind; the view is defined entirely by its XAML.
    /// </summary>
    public SpeakerMateView()
    {
        InitializeComponent();
    }
}
