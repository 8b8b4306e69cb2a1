// Stand-in for Syncfusion.UI.Xaml.Grid.GridColumnSizer: measures the height a grid row's content needs.
using System.Windows;

namespace Syncfusion.UI.Xaml.Grid
{
    public class GridColumnSizer
    {
        private readonly SfDataGrid m_grid;

        public GridColumnSizer(SfDataGrid grid)
        {
            m_grid = grid;
        }

        /// <summary>
        /// The height the row's content needs at the row's width, plus the options' extra height; false when the row
        /// has no element now.
        /// </summary>
        public bool GetAutoRowHeight(int rowIndex, GridRowSizingOptions options, out double autoHeight)
        {
            autoHeight = 0;
            var element = m_grid.ItemContainerGenerator.ContainerFromIndex(rowIndex) as FrameworkElement;
            if (element == null)
                return false;
            double setHeight = element.Height;
            element.Height = double.NaN;
            element.Measure(new Size(element.ActualWidth > 0 ? element.ActualWidth : double.PositiveInfinity, double.PositiveInfinity));
            autoHeight = element.DesiredSize.Height + (options != null ? options.ExtraHeight : 0);
            element.Height = setHeight;
            return true;
        }
    }
}
