/*
 * A XAML user control exported to MEF as the display configuration for ICanCallScene.
 */
namespace DalroVio.Audio.Extensions.OperatorView.Views.ToolsProperties;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Marker;

using System.ComponentModel.Composition;
using Color = System.Windows.Media.Color;

[Export]
public partial class CanCallSceneToolProperties : UserControl,IDisplayConfiguration<ICanCallScene>
{
    public CanCallSceneToolProperties()
    {
        this.InitializeComponent();
    }
    /// <summary>
    /// On each text change SceneTb takes focus and the caret moves past the last character, so with
    /// five characters it lands at index 5.
    /// </summary>
    private void SceneTb_OnTextChanged(object sender, TextChangedEventArgs e)
    {
        SceneTb.Focus();
        SceneTb.SelectionStart = SceneTb.Text.Length;
    }
}
