// Stand-in for Xceed.Wpf.DataGrid.DataCell: the cell of one column in a row; its content is the value of the
// row item's property named by FieldName, written back on EndEdit.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Xceed.Wpf.DataGrid
{
    public class DataCell : ContentControl
    {
        /// <summary>
        /// Name of the item property the cell shows.
        /// </summary>
        public string FieldName { get; set; }

        /// <summary>
        /// The row the cell stands in: its nearest DataRow above it in the visual tree, or null.
        /// </summary>
        public DataRow ParentRow
        {
            get
            {
                DependencyObject parent = VisualTreeHelper.GetParent(this);
                while (parent != null && !(parent is DataRow))
                    parent = VisualTreeHelper.GetParent(parent);
                return (DataRow)parent;
            }
        }

        /// <summary>
        /// Writes the cell's content to the item property named by FieldName, where the item has a writable one.
        /// </summary>
        public void EndEdit()
        {
            object item = DataContext;
            if (item == null || string.IsNullOrEmpty(FieldName))
                return;
            var property = item.GetType().GetProperty(FieldName);
            if (property != null && property.CanWrite)
                property.SetValue(item, Content, null);
        }
    }
}
