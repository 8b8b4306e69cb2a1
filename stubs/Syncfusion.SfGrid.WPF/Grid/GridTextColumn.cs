// Stand-in for Syncfusion.UI.Xaml.Grid.GridTextColumn: a data grid column that shows its value as text.
namespace Syncfusion.UI.Xaml.Grid
{
    public class GridTextColumn : GridColumn
    {
    }
}
