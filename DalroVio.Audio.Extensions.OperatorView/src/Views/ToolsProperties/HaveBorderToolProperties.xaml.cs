/*
 * A user control built from its XAML and exported to MEF as the display configuration for
 * IHaveBorderProperty.
 */
namespace DalroVio.Audio.Extensions.OperatorView.Views.ToolsProperties;
using System.Windows;
using System.Windows.Controls;
using Marker;

using System.ComponentModel.Composition;

[Export]
public partial class HaveBorderToolProperties : UserControl,IDisplayConfiguration<IHaveBorderProperty>
{
    public HaveBorderToolProperties()
    {
        this.InitializeComponent();
    }
}
