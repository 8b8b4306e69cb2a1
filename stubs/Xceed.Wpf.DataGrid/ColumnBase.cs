// Stand-in for Xceed.Wpf.DataGrid.ColumnBase: a grid column with a field name, a title and a title template,
// its visibility and place among the shown columns, its filter box style and read-only flag.
using System.Windows;

namespace Xceed.Wpf.DataGrid
{
    public abstract class ColumnBase : DependencyObject
    {
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(object), typeof(ColumnBase), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty TitleTemplateProperty =
            DependencyProperty.Register("TitleTemplate", typeof(DataTemplate), typeof(ColumnBase), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty VisibleProperty =
            DependencyProperty.Register("Visible", typeof(bool), typeof(ColumnBase), new FrameworkPropertyMetadata(true));

        public static readonly DependencyProperty VisiblePositionProperty =
            DependencyProperty.Register("VisiblePosition", typeof(int), typeof(ColumnBase), new FrameworkPropertyMetadata(0));

        public static readonly DependencyProperty AutoFilterControlStyleProperty =
            DependencyProperty.Register("AutoFilterControlStyle", typeof(Style), typeof(ColumnBase), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty ReadOnlyProperty =
            DependencyProperty.Register("ReadOnly", typeof(bool), typeof(ColumnBase), new FrameworkPropertyMetadata(false));

        public bool Visible
        {
            get { return (bool)GetValue(VisibleProperty); }
            set { SetValue(VisibleProperty, value); }
        }

        /// <summary>
        /// Place of the column among the shown columns; a column added to a grid without one takes its index there.
        /// </summary>
        public int VisiblePosition
        {
            get { return (int)GetValue(VisiblePositionProperty); }
            set { SetValue(VisiblePositionProperty, value); }
        }

        /// <summary>
        /// Style of the column's filter box (an AutoFilterControl).
        /// </summary>
        public Style AutoFilterControlStyle
        {
            get { return (Style)GetValue(AutoFilterControlStyleProperty); }
            set { SetValue(AutoFilterControlStyleProperty, value); }
        }

        public bool ReadOnly
        {
            get { return (bool)GetValue(ReadOnlyProperty); }
            set { SetValue(ReadOnlyProperty, value); }
        }

        public object Title
        {
            get { return GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public DataTemplate TitleTemplate
        {
            get { return (DataTemplate)GetValue(TitleTemplateProperty); }
            set { SetValue(TitleTemplateProperty, value); }
        }

        /// <summary>
        /// Name of the item property the column shows.
        /// </summary>
        public string FieldName { get; set; }

        /// <summary>
        /// The grid whose Columns hold this column; null while it is in none.
        /// </summary>
        public DataGridControl DataGridControl { get; internal set; }
    }
}
