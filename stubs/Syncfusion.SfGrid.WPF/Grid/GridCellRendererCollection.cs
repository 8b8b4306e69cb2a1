// Stand-in for Syncfusion.UI.Xaml.Grid.GridCellRendererCollection: the filter-row cell renderers of a grid, by the
// name that a column's FilterRowEditorType gives.
using System.Collections.Generic;
using Syncfusion.UI.Xaml.Grid.RowFilter;

namespace Syncfusion.UI.Xaml.Grid
{
    public class GridCellRendererCollection : Dictionary<string, GridFilterRowCellRendererBase>
    {
        /// <summary>
        /// The renderer that the column's filter row uses, or null when the column names none that is registered.
        /// </summary>
        public GridFilterRowCellRendererBase GetRenderer(GridColumn column)
        {
            GridFilterRowCellRendererBase renderer;
            return column != null && column.FilterRowEditorType != null && TryGetValue(column.FilterRowEditorType, out renderer)
                ? renderer
                : null;
        }
    }
}
