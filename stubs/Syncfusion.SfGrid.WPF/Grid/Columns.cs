// Stand-in for Syncfusion.UI.Xaml.Grid.Columns: the data grid's columns, also found by mapping name.
using System.Collections.ObjectModel;
using System.Linq;

namespace Syncfusion.UI.Xaml.Grid
{
    public class Columns : ObservableCollection<GridColumn>
    {
        /// <summary>
        /// The column with this mapping name; null when there is none.
        /// </summary>
        public GridColumn this[string mappingName]
        {
            get { return this.FirstOrDefault(column => column.MappingName == mappingName); }
        }
    }
}
