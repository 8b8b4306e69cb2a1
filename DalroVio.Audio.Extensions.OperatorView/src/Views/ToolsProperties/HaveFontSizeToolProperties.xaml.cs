/*
 * A user control built from its XAML and exported to MEF as the display configuration for
 * IHaveFontSizeProperty.
 */
namespace DalroVio.Audio.Extensions.OperatorView.Views.ToolsProperties;
using System.Windows.Controls;

using System.ComponentModel.Composition;
using Marker;

[Export]
public partial class HaveFontSizeToolProperties : UserControl,IDisplayConfiguration<IHaveFontSizeProperty>
{


    public HaveFontSizeToolProperties()
    {
        this.InitializeComponent();
    }


}
