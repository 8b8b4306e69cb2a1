/*
 * Code-behind that only loads the control's XAML.
 */
namespace Armonia.Workspace.Views.RubberBand.Config.AutoSetupSub;

using System.Windows.Controls;

public partial class SensBal : UserControl
{
    public SensBal()
    {
        InitializeComponent();
    }
}
