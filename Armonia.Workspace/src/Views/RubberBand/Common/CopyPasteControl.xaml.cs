/*
 * Code-behind that only loads this Grid's XAML.
 */
namespace Armonia.Workspace.Views.RubberBand.Common;

using System.Windows.Controls;

public partial class CopyPasteControl : Grid
{
    public CopyPasteControl()
    {
        InitializeComponent();
    }
}
