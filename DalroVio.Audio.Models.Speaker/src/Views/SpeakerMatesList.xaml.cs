using System.Windows.Controls;

namespace DalroVio.Audio.Models.Speaker.Views;

/// <summary>
/// Interaction logic for SpeakerMatesList.xaml
/// </summary>
public partial class SpeakerMatesList : UserControl
{
    /// <summary>
    /// Empty code-behind; the view is defined entirely by its XAML.
    /// </summary>
    public SpeakerMatesList()
    {
        InitializeComponent();
    }
}
