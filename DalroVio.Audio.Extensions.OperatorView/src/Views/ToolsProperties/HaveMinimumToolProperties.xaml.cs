/*
 * A user control built from its XAML and exported to MEF as the display configuration for
 * IHaveMinimumProperty.
 */
namespace DalroVio.Audio.Extensions.OperatorView.Views.ToolsProperties;
using System.Windows.Controls;
using Marker;

using System.ComponentModel.Composition;

[Export]
public partial class HaveMinimumToolProperties : UserControl, IDisplayConfiguration<IHaveMinimumProperty>
{
    public HaveMinimumToolProperties()
    {
        this.InitializeComponent();
    }
}
