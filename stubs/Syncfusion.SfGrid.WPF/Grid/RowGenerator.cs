// Stand-in for Syncfusion.UI.Xaml.Grid.RowGenerator: the rows of a grid that have an element now.
using System.Collections.Generic;
using System.Windows;

namespace Syncfusion.UI.Xaml.Grid
{
    public class RowGenerator
    {
        private readonly SfDataGrid m_grid;

        public RowGenerator(SfDataGrid grid)
        {
            m_grid = grid;
        }

        /// <summary>
        /// The realized rows, in item order.
        /// </summary>
        public IList<DataRowBase> Items
        {
            get
            {
                var rows = new List<DataRowBase>();
                for (int i = 0; i < m_grid.Items.Count; i++)
                {
                    var element = m_grid.ItemContainerGenerator.ContainerFromIndex(i) as FrameworkElement;
                    if (element != null)
                        rows.Add(new DataRowBase(i, element, m_grid.Items[i]));
                }
                return rows;
            }
        }
    }
}
