/*
 * A XAML user control exported to MEF as the display configuration for IHaveListOfDefaultImages.
 */
namespace DalroVio.Audio.Extensions.OperatorView.Views.ToolsProperties;
using System.Windows;
using System.Windows.Controls;
using Marker;
using System.ComponentModel.Composition;
using System.Windows.Media;
using Color = System.Windows.Media.Color;

[Export]
public partial class HaveUriListToolProperties : UserControl, IDisplayConfiguration<IHaveListOfDefaultImages>
{
    public HaveUriListToolProperties()
    {
        this.InitializeComponent();
    }
    /// <summary>
    /// Each text change refocuses ImageTb and puts the caret after the last character, so with four
    /// characters it lands at index 4.
    /// </summary>
    private void ImageTb_OnTextChanged(object sender, TextChangedEventArgs e)
    {
        ImageTb.Focus();
        ImageTb.SelectionStart = ImageTb.Text.Length;
    }
}
