/*
 * Code-behind for a user control that only loads its XAML content and adds no logic.
 */
using System.Windows.Controls;

namespace DalroVio.Audio.Models.Flexa.Views.Controls;

/// <summary>
/// Interaction logic for SpeakerPresetCustomLoadControl.xaml
/// </summary>
public partial class SpeakerPresetCustomLoadControl : UserControl
{
    public SpeakerPresetCustomLoadControl()
    {
        InitializeComponent();
    }
}
