// Stand-in for Syncfusion.UI.Xaml.Grid.DataRowBase: a realized row of a grid: its index, its element and its item.
using System.Windows;

namespace Syncfusion.UI.Xaml.Grid
{
    public class DataRowBase
    {
        public DataRowBase(int rowIndex, FrameworkElement element, object rowData)
        {
            RowIndex = rowIndex;
            Element = element;
            RowData = rowData;
        }

        public int RowIndex { get; private set; }

        /// <summary>
        /// The row's element (the grid's VirtualizingCellsControl for the item).
        /// </summary>
        public FrameworkElement Element { get; private set; }

        public object RowData { get; private set; }
    }
}
