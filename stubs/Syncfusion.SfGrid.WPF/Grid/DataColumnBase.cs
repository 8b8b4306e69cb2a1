// Stand-in for Syncfusion.UI.Xaml.Grid.DataColumnBase: one cell of a grid row, tied to the column it shows.
namespace Syncfusion.UI.Xaml.Grid
{
    public class DataColumnBase
    {
        public DataColumnBase(GridColumn gridColumn)
        {
            GridColumn = gridColumn;
        }

        public GridColumn GridColumn { get; private set; }
    }
}
