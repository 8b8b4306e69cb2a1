// Stand-in for Syncfusion.UI.Xaml.Grid.RowFilter.GridFilterRowCellRenderer<D, E>: shows a column's filter-row cell
// with a display element of type D and edits it with an element of type E.
using System.Windows;

namespace Syncfusion.UI.Xaml.Grid.RowFilter
{
    public abstract class GridFilterRowCellRenderer<D, E> : GridFilterRowCellRendererBase
        where D : FrameworkElement
        where E : FrameworkElement
    {
        /// <summary>
        /// Shows the cell of the column in the display element.
        /// </summary>
        public void BeginDisplay(DataColumnBase dataColumn, D displayElement, object dataContext)
        {
            FilterRowCell = new GridFilterRowCell(dataColumn);
            CurrentCellRendererElement = displayElement;
            IsInEditing = false;
            OnInitializeDisplayElement(dataColumn, displayElement, dataContext);
        }

        /// <summary>
        /// Starts editing the cell of the column in the edit element.
        /// </summary>
        public void BeginEdit(DataColumnBase dataColumn, E editElement, object dataContext)
        {
            FilterRowCell = new GridFilterRowCell(dataColumn);
            CurrentCellRendererElement = editElement;
            IsInEditing = true;
            OnInitializeEditElement(dataColumn, editElement, dataContext);
            editElement.Loaded += OnEditElementLoaded;
            OnWireEditUIElement(editElement);
        }

        /// <summary>
        /// Ends editing of the current cell.
        /// </summary>
        public void EndEdit()
        {
            var editElement = CurrentCellRendererElement as E;
            if (editElement != null)
            {
                editElement.Loaded -= OnEditElementLoaded;
                OnUnwireEditUIElement(editElement);
            }
            OnEditingComplete(FilterRowCell != null ? FilterRowCell.DataColumn : null, CurrentCellRendererElement);
        }

        public virtual void OnInitializeDisplayElement(DataColumnBase dataColumn, D uiElement, object dataContext)
        {
            uiElement.DataContext = dataContext;
        }

        public virtual void OnInitializeEditElement(DataColumnBase dataColumn, E uiElement, object dataContext)
        {
            uiElement.DataContext = dataContext;
        }

        protected virtual void OnWireEditUIElement(E uiElement)
        {
        }

        protected virtual void OnUnwireEditUIElement(E uiElement)
        {
        }

        protected virtual void OnEditElementLoaded(object sender, RoutedEventArgs e)
        {
            ((FrameworkElement)sender).Focus();
        }

        protected virtual void OnEditingComplete(DataColumnBase dataColumn, FrameworkElement currentRendererElement)
        {
            IsInEditing = false;
        }
    }
}
