// Stand-in for Syncfusion.UI.Xaml.Grid.GridHeaderCellControl: the header cell of a grid column; views style it and
// read the column it heads.
using System.Windows;
using System.Windows.Controls;

namespace Syncfusion.UI.Xaml.Grid
{
    public class GridHeaderCellControl : ContentControl
    {
        public static readonly DependencyProperty ColumnProperty =
            DependencyProperty.Register("Column", typeof(GridColumn), typeof(GridHeaderCellControl));

        /// <summary>
        /// The column this cell heads.
        /// </summary>
        public GridColumn Column
        {
            get { return (GridColumn)GetValue(ColumnProperty); }
            set { SetValue(ColumnProperty, value); }
        }
    }
}
