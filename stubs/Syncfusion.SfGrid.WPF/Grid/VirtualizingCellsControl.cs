// Stand-in for Syncfusion.UI.Xaml.Grid.VirtualizingCellsControl: the element holding one row's cells (the grid's
// item container); its DataContext is the row's item.
using System.Windows.Controls;

namespace Syncfusion.UI.Xaml.Grid
{
    public class VirtualizingCellsControl : ContentControl
    {
    }
}
