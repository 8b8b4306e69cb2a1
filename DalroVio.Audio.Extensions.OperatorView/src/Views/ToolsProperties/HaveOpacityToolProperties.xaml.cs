/*
 * A user control built from XAML and exported to MEF as the display configuration for
 * IHaveOpacity.
 */
namespace DalroVio.Audio.Extensions.OperatorView.Views.ToolsProperties;
using System.Windows.Controls;

using System.ComponentModel.Composition;
using Marker;

[Export]
public partial class HaveOpacityToolProperties : UserControl, IDisplayConfiguration<IHaveOpacity>
{
    public HaveOpacityToolProperties()
    {
        this.InitializeComponent();
    }
}
