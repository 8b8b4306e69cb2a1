// Stand-in for Syncfusion.UI.Xaml.Grid.SortColumnDescription: the data grid is sorted on this column, this way.
using System.ComponentModel;

namespace Syncfusion.UI.Xaml.Grid
{
    public class SortColumnDescription
    {
        /// <summary>
        /// Mapping name of the column sorted on.
        /// </summary>
        public string ColumnName { get; set; }

        public ListSortDirection SortDirection { get; set; }
    }
}
