// Stand-in for Xceed.Wpf.DataGrid.DataGridControl: a multi-selection items control whose columns know their grid.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace Xceed.Wpf.DataGrid
{
    public class DataGridControl : MultiSelector
    {
        private readonly ColumnCollection m_Columns = new ColumnCollection();

        public DataGridControl()
        {
            CanSelectMultipleItems = true;
            AutoCreateColumns = true;
            m_Columns.CollectionChanged += OnColumnsChanged;
        }

        /// <summary>
        /// Raised once a new ItemsSource has been taken in.
        /// </summary>
        public event EventHandler ItemsSourceChangeCompleted;

        public ColumnCollection Columns
        {
            get { return m_Columns; }
        }

        public bool AutoCreateColumns { get; set; }

        public bool ReadOnly { get; set; }

        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            base.OnItemsSourceChanged(oldValue, newValue);
            var handler = ItemsSourceChangeCompleted;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        private void OnColumnsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (ColumnBase column in e.OldItems)
                    column.DataGridControl = null;
            }
            if (e.NewItems != null)
            {
                foreach (ColumnBase column in e.NewItems)
                {
                    column.DataGridControl = this;
                    if (column.ReadLocalValue(ColumnBase.VisiblePositionProperty) == DependencyProperty.UnsetValue)
                        column.VisiblePosition = m_Columns.IndexOf(column);
                }
            }
        }
    }
}
