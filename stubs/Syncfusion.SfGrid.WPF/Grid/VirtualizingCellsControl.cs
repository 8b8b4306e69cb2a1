// Stand-in for Syncfusion.UI.Xaml.Grid.VirtualizingCellsControl: the panel holding one row's cells; its
// DataContext is the row's item.
using System.Windows.Controls;

namespace Syncfusion.UI.Xaml.Grid
{
    public class VirtualizingCellsControl : Panel
    {
    }
}
