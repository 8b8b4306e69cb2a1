/*
 * A user control built from XAML and exported to MEF as the display configuration for
 * IHaveMeterType.
 */
namespace DalroVio.Audio.Extensions.OperatorView.Views.ToolsProperties;
using System.Windows.Controls;
using Marker;

using System.ComponentModel.Composition;

[Export]
public partial class HaveMeterTypeToolProperties : UserControl, IDisplayConfiguration<IHaveMeterType>
{
    public HaveMeterTypeToolProperties()
    {
        this.InitializeComponent();
    }
}
