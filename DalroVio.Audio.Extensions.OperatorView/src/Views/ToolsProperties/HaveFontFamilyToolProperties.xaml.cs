/*
 * A user control built from its XAML and exported to MEF as the display configuration for
 * IHavefontFamily.
 */
namespace DalroVio.Audio.Extensions.OperatorView.Views.ToolsProperties;
using System.Windows.Controls;
using Marker;

using System.ComponentModel.Composition;

[Export]
public partial class HaveFontFamilyToolProperties : UserControl,IDisplayConfiguration<IHavefontFamily>
{
    public HaveFontFamilyToolProperties()
    {
        this.InitializeComponent();
    }
}
