// Stand-in for Syncfusion.UI.Xaml.Grid.SfDataGrid: an items control over ItemsSource with columns, whose items
// are kept sorted as its SortColumnDescriptions say and filtered by its columns' FilterPredicates.
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using Syncfusion.Data;

namespace Syncfusion.UI.Xaml.Grid
{
    public class SfDataGrid : ItemsControl
    {
        private readonly Columns m_Columns = new Columns();
        private readonly ObservableCollection<SortColumnDescription> m_SortColumnDescriptions = new ObservableCollection<SortColumnDescription>();

        public SfDataGrid()
        {
            AutoGenerateColumns = true;
            ColumnSizer = GridLengthUnitType.None;
            m_SortColumnDescriptions.CollectionChanged += OnSortColumnDescriptionsChanged;
            m_Columns.CollectionChanged += OnColumnsChanged;
        }

        public Columns Columns
        {
            get { return m_Columns; }
        }

        public bool AutoGenerateColumns { get; set; }

        /// <summary>
        /// The items of the selected rows.
        /// </summary>
        public ObservableCollection<object> SelectedItems { get; } = new ObservableCollection<object>();

        /// <summary>
        /// The records shown, sorted and filtered as the grid's items are.
        /// </summary>
        public ICollectionViewAdv View
        {
            get { return new ItemsView(Items); }
        }

        private sealed class ItemsView : ICollectionViewAdv
        {
            private readonly ItemCollection m_Items;

            public ItemsView(ItemCollection items)
            {
                m_Items = items;
            }

            public System.Collections.Generic.IEnumerable<RecordEntry> Records
            {
                get { return m_Items.Cast<object>().Select(item => new RecordEntry(item)).ToList(); }
            }

            public void RefreshFilter(bool updateSelection = true)
            {
                m_Items.Refresh();
            }
        }

        /// <summary>
        /// Measures the height a row's content needs.
        /// </summary>
        public GridColumnSizer GridColumnSizer
        {
            get { return m_GridColumnSizer ?? (m_GridColumnSizer = new GridColumnSizer(this)); }
        }

        private GridColumnSizer m_GridColumnSizer;

        /// <summary>
        /// Lays out the rows with their heights (Helpers.GridHelper.GetVisualContainer).
        /// </summary>
        internal VisualContainer VisualContainer
        {
            get { return m_VisualContainer ?? (m_VisualContainer = new VisualContainer(this)); }
        }

        private VisualContainer m_VisualContainer;

        protected override System.Windows.DependencyObject GetContainerForItemOverride()
        {
            return new VirtualizingCellsControl();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is VirtualizingCellsControl;
        }

        public bool AllowSorting { get; set; }

        public bool AllowFiltering { get; set; }

        public FilterRowPosition FilterRowPosition { get; set; }

        /// <summary>
        /// Style of the column header cells (GridHeaderCellControl).
        /// </summary>
        public System.Windows.Style HeaderStyle { get; set; }

        /// <summary>
        /// The filter-row renderers, by the name a column's FilterRowEditorType gives.
        /// </summary>
        public GridCellRendererCollection FilterRowCellRenderers { get; } = new GridCellRendererCollection();

        public GridLengthUnitType ColumnSizer { get; set; }

        /// <summary>
        /// The columns the items are sorted on, first one first.
        /// </summary>
        public ObservableCollection<SortColumnDescription> SortColumnDescriptions
        {
            get { return m_SortColumnDescriptions; }
        }

        private void OnColumnsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
                foreach (GridColumn column in e.OldItems)
                    column.FilterPredicates.CollectionChanged -= OnFilterPredicatesChanged;
            if (e.NewItems != null)
                foreach (GridColumn column in e.NewItems)
                    column.FilterPredicates.CollectionChanged += OnFilterPredicatesChanged;
            OnFilterPredicatesChanged(sender, e);
        }

        private void OnFilterPredicatesChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var accessor = new PropertyAccessProvider();
            var filtered = m_Columns.Where(column => column.FilterPredicates.Count > 0).ToList();
            Items.Filter = filtered.Count == 0 ? null : (record => filtered.All(column =>
                column.FilterPredicates.All(predicate => predicate.Matches(accessor.GetValue(record, column.MappingName)))));
        }

        private void OnSortColumnDescriptionsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            using (Items.DeferRefresh())
            {
                Items.SortDescriptions.Clear();
                foreach (SortColumnDescription description in m_SortColumnDescriptions)
                    Items.SortDescriptions.Add(new SortDescription(description.ColumnName, description.SortDirection));
            }
        }
    }
}
