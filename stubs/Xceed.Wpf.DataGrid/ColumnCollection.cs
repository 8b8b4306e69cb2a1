// Stand-in for Xceed.Wpf.DataGrid.ColumnCollection: the grid's columns, also found by field name.
using System.Collections.ObjectModel;
using System.Linq;

namespace Xceed.Wpf.DataGrid
{
    public class ColumnCollection : ObservableCollection<ColumnBase>
    {
        /// <summary>
        /// The column with this field name; null when there is none.
        /// </summary>
        public ColumnBase this[string fieldName]
        {
            get { return this.FirstOrDefault(column => column.FieldName == fieldName); }
        }
    }
}
