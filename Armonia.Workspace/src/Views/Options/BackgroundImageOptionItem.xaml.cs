/*
 * Code-behind that only loads the control's XAML.
 */
namespace Armonia.Workspace.Views.Options;

using System.Windows.Controls;

public partial class BackgroundImageOptionItem : UserControl
{
    public BackgroundImageOptionItem()
    {
        InitializeComponent();
    }
}
