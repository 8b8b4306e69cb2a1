// Stand-in for the row heights of Syncfusion's VisualContainer: the height of each row by its index; setting one
// sizes that row's element.
using System.Collections.Generic;
using System.Windows;

namespace Syncfusion.UI.Xaml.Grid
{
    public class RowHeightCollection
    {
        private readonly SfDataGrid m_grid;
        private readonly Dictionary<int, double> m_heights = new Dictionary<int, double>();

        public RowHeightCollection(SfDataGrid grid)
        {
            m_grid = grid;
        }

        /// <summary>
        /// The row's set height, or its shown height when none was set.
        /// </summary>
        public double this[int rowIndex]
        {
            get
            {
                double height;
                if (m_heights.TryGetValue(rowIndex, out height))
                    return height;
                var element = m_grid.ItemContainerGenerator.ContainerFromIndex(rowIndex) as FrameworkElement;
                return element != null ? element.ActualHeight : double.NaN;
            }
            set
            {
                m_heights[rowIndex] = value;
                var element = m_grid.ItemContainerGenerator.ContainerFromIndex(rowIndex) as FrameworkElement;
                if (element != null)
                    element.Height = value;
            }
        }
    }
}
