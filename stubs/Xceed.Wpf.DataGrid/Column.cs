// Stand-in for Xceed.Wpf.DataGrid.Column: a grid column with its cell template and the binding of its cells.
using System.Windows;
using System.Windows.Data;

namespace Xceed.Wpf.DataGrid
{
    public class Column : ColumnBase
    {
        public static readonly DependencyProperty CellContentTemplateProperty =
            DependencyProperty.Register("CellContentTemplate", typeof(DataTemplate), typeof(Column), new FrameworkPropertyMetadata(null));

        public DataTemplate CellContentTemplate
        {
            get { return (DataTemplate)GetValue(CellContentTemplateProperty); }
            set { SetValue(CellContentTemplateProperty, value); }
        }

        /// <summary>
        /// The binding of the cells' content; null binds them to the item property named by FieldName.
        /// </summary>
        public BindingBase DisplayMemberBinding { get; set; }

        /// <summary>
        /// The main column is the one that stays first and holds the row's key value.
        /// </summary>
        public bool IsMainColumn { get; set; }
    }
}
