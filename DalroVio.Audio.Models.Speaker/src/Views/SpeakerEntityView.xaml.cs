using System.Windows.Controls;

namespace DalroVio.Audio.Models.Speaker.Views;

/// <summary>
/// Interaction logic for SpeakerEntityView.xaml
/// </summary>
public partial class SpeakerEntityView : UserControl
{
    /// <summary>
    /// Empty code-behind; the view is defined entirely by its XAML.
    /// </summary>
    public SpeakerEntityView()
    {
        InitializeComponent();
    }
}
