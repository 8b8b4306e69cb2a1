/*
 * A user control built from XAML and exported to MEF as the display configuration for
 * IAmAssegnable.
 */
namespace DalroVio.Audio.Extensions.OperatorView.Views.ToolsProperties;
using System.Windows.Controls;
using System.ComponentModel.Composition;
using Marker;

[Export]
public partial class AssignableToolProperties : UserControl, IDisplayConfiguration<IAmAssegnable>
{
    public AssignableToolProperties()
    {
        this.InitializeComponent();
    }
}
