// Stand-in for Syncfusion.UI.Xaml.Grid.GridColumn: a data grid column bound to one item property.
using System.Collections.ObjectModel;
using System.Windows;
using Syncfusion.Data;

namespace Syncfusion.UI.Xaml.Grid
{
    public abstract class GridColumn : DependencyObject
    {
        /// <summary>
        /// Name of the filter-row renderer (the grid's FilterRowCellRenderers key) the column's filter cell uses.
        /// </summary>
        public string FilterRowEditorType { get; set; }

        /// <summary>
        /// True when the filter row applies each change as it is typed, rather than when editing ends.
        /// </summary>
        public bool ImmediateUpdateColumnFilter { get; set; }

        /// <summary>
        /// Which part of the grid set the column's filter predicates.
        /// </summary>
        public FilteredFrom FilteredFrom { get; set; }

        private readonly ObservableCollection<FilterPredicate> m_FilterPredicates = new ObservableCollection<FilterPredicate>();

        /// <summary>
        /// Name of the item property the column shows.
        /// </summary>
        public string MappingName { get; set; }

        public string HeaderText { get; set; }

        public DataTemplate HeaderTemplate { get; set; }

        public bool IsHidden { get; set; }

        /// <summary>
        /// Conditions on this column's value; a record shows only when it meets all of them.
        /// </summary>
        public ObservableCollection<FilterPredicate> FilterPredicates
        {
            get { return m_FilterPredicates; }
        }
    }
}
