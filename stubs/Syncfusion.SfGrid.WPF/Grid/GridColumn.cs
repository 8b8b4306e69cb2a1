// Stand-in for Syncfusion.UI.Xaml.Grid.GridColumn: a data grid column bound to one item property.
using System.Windows;

namespace Syncfusion.UI.Xaml.Grid
{
    public abstract class GridColumn
    {
        /// <summary>
        /// Name of the item property the column shows.
        /// </summary>
        public string MappingName { get; set; }

        public string HeaderText { get; set; }

        public DataTemplate HeaderTemplate { get; set; }

        public bool IsHidden { get; set; }
    }
}
