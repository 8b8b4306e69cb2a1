// Stand-in for Syncfusion.UI.Xaml.Grid.RowFilter.GridFilterRowCell: the filter-row cell of one column, with the
// popup that offers the filter conditions.
namespace Syncfusion.UI.Xaml.Grid.RowFilter
{
    public class GridFilterRowCell
    {
        public GridFilterRowCell(DataColumnBase dataColumn)
        {
            DataColumn = dataColumn;
        }

        public DataColumnBase DataColumn { get; private set; }

        /// <summary>
        /// True while the filter-option popup is open.
        /// </summary>
        public bool IsDropDownOpen { get; private set; }

        public void OpenFilterOptionPopup()
        {
            IsDropDownOpen = true;
        }

        public void CloseFilterOptionPopup()
        {
            IsDropDownOpen = false;
        }
    }
}
