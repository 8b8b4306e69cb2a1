/*
 * A user control built from its XAML and exported to MEF as the display configuration for
 * IHaveName.
 */
namespace DalroVio.Audio.Extensions.OperatorView.Views.ToolsProperties;
using System.Windows;
using System.Windows.Controls;
using Marker;

using System.ComponentModel.Composition;

[Export]
public partial class HaveNameToolProperties : UserControl,IDisplayConfiguration<IHaveName>
{
    public HaveNameToolProperties()
    {
        this.InitializeComponent();
    }
}
