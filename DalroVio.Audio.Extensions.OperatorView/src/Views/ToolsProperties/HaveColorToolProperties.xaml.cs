/*
 * A user control built from its XAML markup and exported to MEF as the display configuration for
 * IHaveColor, with no logic of its own.
 */
namespace DalroVio.Audio.Extensions.OperatorView.Views.ToolsProperties;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Marker;

using System.ComponentModel.Composition;
using Color = System.Windows.Media.Color;

[Export]
public partial class HaveColorToolProperties : UserControl,IDisplayConfiguration<IHaveColor>
{
    public HaveColorToolProperties()
    {
        this.InitializeComponent();
    }
}
