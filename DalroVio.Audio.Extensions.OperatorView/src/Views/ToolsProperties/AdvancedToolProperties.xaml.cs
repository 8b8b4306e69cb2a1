/*
 * A user control built from XAML and exported to MEF as the display configuration for
 * IAmAdvancedGroup.
 */
namespace DalroVio.Audio.Extensions.OperatorView.Views.ToolsProperties;
using System.Windows.Controls;
using System.ComponentModel.Composition;
using Marker;

[Export]
public partial class AdvancedToolProperties : UserControl, IDisplayConfiguration<IAmAdvancedGroup>
{
    public AdvancedToolProperties()
    {
        this.InitializeComponent();
    }
}
