/*
 * A user control built from its XAML and exported to MEF as the display configuration for
 * IHaveForegroundColor.
 */
namespace DalroVio.Audio.Extensions.OperatorView.Views.ToolsProperties;
using System.Windows.Controls;
using Marker;

using System.ComponentModel.Composition;

[Export]
public partial class HaveForegroundColorToolProperties : UserControl,IDisplayConfiguration<IHaveForegroundColor>
{
    public HaveForegroundColorToolProperties()
    {
        this.InitializeComponent();
    }
}
