// Stand-in for Xceed.Wpf.DataGrid.DataRow: the row of one item; ending its edit commits the item.
using System.ComponentModel;
using System.Windows.Controls;

namespace Xceed.Wpf.DataGrid
{
    public class DataRow : Control
    {
        /// <summary>
        /// Ends the edit of the row's item (its DataContext) where the item takes edits (IEditableObject).
        /// </summary>
        public void EndEdit()
        {
            var editable = DataContext as IEditableObject;
            if (editable != null)
                editable.EndEdit();
        }
    }
}
