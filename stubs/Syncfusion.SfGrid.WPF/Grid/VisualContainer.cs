// Stand-in for Syncfusion.UI.Xaml.Grid.VisualContainer: lays out a grid's rows with their heights.
namespace Syncfusion.UI.Xaml.Grid
{
    public class VisualContainer
    {
        private readonly SfDataGrid m_grid;

        public VisualContainer(SfDataGrid grid)
        {
            m_grid = grid;
            RowHeights = new RowHeightCollection(grid);
        }

        public RowHeightCollection RowHeights { get; private set; }

        /// <summary>
        /// Lays the rows out again with their heights.
        /// </summary>
        public void InvalidateMeasure()
        {
            m_grid.InvalidateMeasure();
        }
    }
}
