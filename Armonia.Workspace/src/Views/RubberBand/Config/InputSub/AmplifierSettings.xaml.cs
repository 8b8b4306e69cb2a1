/*
 * Code-behind for the AmplifierSettings view, which only loads its XAML markup when constructed.
 */
using System.Windows.Controls;
using Armonia.Workspace.Controls;

namespace Armonia.Workspace.Views.RubberBand.Config.InputSub;

public partial class AmplifierSettings : UserControl
{
    public AmplifierSettings()
    {
        InitializeComponent();
    }
}
