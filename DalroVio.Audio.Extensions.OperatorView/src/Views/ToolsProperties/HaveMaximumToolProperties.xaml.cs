/*
 * A user control built from its XAML and exported to MEF as the display configuration for
 * IHaveMaximumProperty.
 */
namespace DalroVio.Audio.Extensions.OperatorView.Views.ToolsProperties;
using System.Windows.Controls;
using Marker;

using System.ComponentModel.Composition;

[Export]
public partial class HaveMaximumToolProperties : UserControl, IDisplayConfiguration<IHaveMaximumProperty>
{
    public HaveMaximumToolProperties()
    {
        this.InitializeComponent();
    }
}
