using System.Windows.Controls;


namespace DalroVio.Audio.Models.Speaker.Views;

/// <summary>
/// Interaction logic for PresetConfigEditor.xaml
/// </summary>
public partial class PresetConfigEditor : UserControl
{
    /// <summary>
    /// Empty code-behind; the view is defined entirely by its XAML.
    /// </summary>
    public PresetConfigEditor()
    {
        InitializeComponent();
    }
}
