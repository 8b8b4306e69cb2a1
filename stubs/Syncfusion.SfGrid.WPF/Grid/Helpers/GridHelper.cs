// Stand-in for the grid helpers of Syncfusion.UI.Xaml.Grid.Helpers: the row generator and visual container of a grid.
namespace Syncfusion.UI.Xaml.Grid.Helpers
{
    public static class GridHelper
    {
        public static RowGenerator GetRowGenerator(this SfDataGrid grid)
        {
            return new RowGenerator(grid);
        }

        public static VisualContainer GetVisualContainer(this SfDataGrid grid)
        {
            return grid.VisualContainer;
        }
    }
}
