// Stand-in for Syncfusion.UI.Xaml.Grid.GridTemplateColumn: a data grid column whose cells come from a template.
using System.Windows;

namespace Syncfusion.UI.Xaml.Grid
{
    public class GridTemplateColumn : GridColumn
    {
        public DataTemplate CellTemplate { get; set; }
    }
}
