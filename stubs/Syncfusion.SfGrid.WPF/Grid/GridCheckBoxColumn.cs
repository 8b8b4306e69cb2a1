// Stand-in for Syncfusion.UI.Xaml.Grid.GridCheckBoxColumn: a data grid column that shows its value as a check box.
namespace Syncfusion.UI.Xaml.Grid
{
    public class GridCheckBoxColumn : GridColumn
    {
    }
}
