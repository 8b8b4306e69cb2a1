// Stand-in for the untyped side of Syncfusion's filter-row cell renderers: the state of the cell being edited, and
// the filter it applies to that cell's column.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Syncfusion.Data;

namespace Syncfusion.UI.Xaml.Grid.RowFilter
{
    public abstract class GridFilterRowCellRendererBase
    {
        /// <summary>
        /// The filter-row cell being shown or edited, or null.
        /// </summary>
        public GridFilterRowCell FilterRowCell { get; protected set; }

        /// <summary>
        /// The element shown in the current cell: the display element, or the edit element while editing.
        /// </summary>
        public FrameworkElement CurrentCellRendererElement { get; protected set; }

        public bool IsInEditing { get; protected set; }

        /// <summary>
        /// True once a cell and its element are set.
        /// </summary>
        public bool HasCurrentCellState
        {
            get { return FilterRowCell != null && CurrentCellRendererElement != null; }
        }

        /// <summary>
        /// Set when the edited text differs from the applied filter.
        /// </summary>
        protected bool IsValueChanged { get; set; }

        /// <summary>
        /// The value of the column's first filter predicate, or null when the column has none.
        /// </summary>
        public virtual object GetControlValue()
        {
            var column = FilterRowCell != null && FilterRowCell.DataColumn != null ? FilterRowCell.DataColumn.GridColumn : null;
            var predicate = column != null ? column.FilterPredicates.FirstOrDefault() : null;
            return predicate != null ? predicate.FilterValue : null;
        }

        public virtual void SetControlValue(object value)
        {
            IsValueChanged = true;
        }

        /// <summary>
        /// Filters the column on the value: a value equal to the cell's text; an empty value clears the filter.
        /// </summary>
        public virtual void ProcessSingleFilter(object filterValue)
        {
            string text = System.Convert.ToString(filterValue, CultureInfo.CurrentCulture);
            var predicates = string.IsNullOrEmpty(text)
                ? new List<FilterPredicate>()
                : new List<FilterPredicate> { new FilterPredicate { FilterType = FilterType.Equals, FilterValue = text } };
            ApplyFilters(predicates, GetFilterText(predicates));
            IsValueChanged = false;
        }

        /// <summary>
        /// The predicates' values, one after the other.
        /// </summary>
        protected string GetFilterText(List<FilterPredicate> predicates)
        {
            return string.Join(" ", predicates.Select(p => System.Convert.ToString(p.FilterValue, CultureInfo.CurrentCulture)));
        }

        /// <summary>
        /// Puts the predicates in place of the column's filter, marked as set from the filter row.
        /// </summary>
        protected void ApplyFilters(List<FilterPredicate> predicates, string filterText)
        {
            var column = FilterRowCell.DataColumn.GridColumn;
            column.FilterPredicates.Clear();
            foreach (var predicate in predicates)
                column.FilterPredicates.Add(predicate);
            column.FilteredFrom = predicates.Count > 0 ? FilteredFrom.FilterRow : FilteredFrom.None;
        }

        protected void SetFocus(bool focus)
        {
            if (focus && CurrentCellRendererElement != null)
                CurrentCellRendererElement.Focus();
        }

        /// <summary>
        /// True when the grid, not the cell, handles the key.
        /// </summary>
        protected virtual bool ShouldGridTryToHandleKeyDown(KeyEventArgs e)
        {
            return !IsInEditing;
        }
    }
}
