// Stand-in for Syncfusion.UI.Xaml.Grid.SfDataGrid: an items control over ItemsSource with columns, whose items
// are kept sorted as its SortColumnDescriptions say.
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Controls;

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
        }

        public Columns Columns
        {
            get { return m_Columns; }
        }

        public bool AutoGenerateColumns { get; set; }

        public bool AllowSorting { get; set; }

        public GridLengthUnitType ColumnSizer { get; set; }

        /// <summary>
        /// The columns the items are sorted on, first one first.
        /// </summary>
        public ObservableCollection<SortColumnDescription> SortColumnDescriptions
        {
            get { return m_SortColumnDescriptions; }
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
