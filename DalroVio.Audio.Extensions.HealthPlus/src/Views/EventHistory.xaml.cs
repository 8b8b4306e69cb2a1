/*
 * Code-behind for the event history grid. On each DataContext change it gives the view model a
 * reference to the grid. On Loaded it subscribes to data refreshes and passes the columns for
 * sorting, and each refresh re-applies the grid filter on the UI thread. The expand and collapse
 * buttons find their own row among the grid's generated rows and resize it. Expanding sets the
 * content's automatic height plus padding, and collapsing sets a fixed height of 30.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Caliburn.Micro;
using Syncfusion.UI.Xaml.Grid;
using Syncfusion.UI.Xaml.Grid.Helpers;

using DalroVio.Audio.Extensions.HealthPlus.ViewModels;
using DalroVio.Controls.AttachedProperties.TextBlock;
using DalroVio.Windows;



namespace DalroVio.Audio.Extensions.HealthPlus.Views
{
    using EventHistoryViewModel = DalroVio.Audio.Extensions.HealthPlus.ViewModels.EventHistory;

    /// <summary>
    /// Interaction logic for EventHistory.xaml
    /// </summary>
    public partial class EventHistory : UserControl
    {
        #region Campi privati

        /// <summary>
        /// Receives the height computed by GetAutoRowHeight; both row handlers write it and read it
        /// only right after the call.
        /// </summary>
        private double m_autoHeight;
        /// <summary>
        /// Default sizing options, created once and reused for every auto-height calculation.
        /// </summary>
        private readonly GridRowSizingOptions m_gridRowResizingOptions = new GridRowSizingOptions();

        #endregion

        #region Costruttori

        public EventHistory()
        {
            InitializeComponent();

            Loaded += EventHistory_Loaded;
        }

        #endregion

        #region Metodi privati

        private void EventHistory_Loaded(object sender, RoutedEventArgs e)
        {
            // Verifico se il DataContext è il ViewModel previsto
            EventHistoryViewModel context = DataContext as EventHistoryViewModel;
            if (context == null)
            {
                return;
            }

            // Removing first keeps a single subscription when Loaded fires more than once.
            context.DataRefreshed -= context_DataRefreshed;
            context.DataRefreshed += context_DataRefreshed;

            context.InitializeSortColumn(dataGrid.Columns);
        }

        private void context_DataRefreshed(object sender, EventArgs e)
        {
            // Refreshes may arrive off the UI thread, so the filter is re-applied through the
            // dispatcher.
            Execute.OnUIThread(() => { dataGrid.View.RefreshFilter(); });
        }

        private void EventHistory_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Verifico se il DataContext è il ViewModel previsto
            if (!(DataContext is EventHistoryViewModel))
            {
                return;
            }

            var athis = DataContext as EventHistoryViewModel;
            var grid = dataGrid;
            // Runs on every change to a matching DataContext, so each new view model also receives
            // the grid.
            athis.Grid = grid;
        }

        private void Expand_OnClick(object sender, RoutedEventArgs e)
        {
            // The finally marks the click handled even if the lookup throws, stopping the routed
            // event from travelling further.
            try
            {
                // The clicked button sits inside its row's VirtualizingCellsControl, and that
                // ancestor identifies the row.
                var row = VisualTreeHelper.FindParent<VirtualizingCellsControl>(sender as DependencyObject, null, -1);

                // Only rows the generator has realised are searched; if none matches the ancestor,
                // no height changes.
                foreach (DataRowBase item in dataGrid.GetRowGenerator().Items)
                {
                    if (!item.Element.Equals(row))
                    {
                        continue;
                    }

                    VisualContainer container = dataGrid.GetVisualContainer();
                    if (dataGrid.GridColumnSizer.GetAutoRowHeight(item.RowIndex, m_gridRowResizingOptions, out m_autoHeight))
                    {
                        // Adds 14 to the content height, so an auto height of 46 gives a row of
                        // 60; if no auto height is computed, the row keeps its height.
                        container.RowHeights[item.RowIndex] = m_autoHeight + 14;
                    }

                    // Setting RowHeights does not re-layout on its own; invalidating the measure
                    // makes the container apply the new height.
                    container.InvalidateMeasure();
                    break;
                }
            }
            finally
            {
                // Segno l'evento come gestito
                e.Handled = true;
            }
        }

        private void UnExpand_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                var row = VisualTreeHelper.FindParent<VirtualizingCellsControl>(sender as DependencyObject, null, -1);

                foreach (DataRowBase item in dataGrid.GetRowGenerator().Items)
                {
                    if (!item.Element.Equals(row))
                        continue;
                    VisualContainer container = dataGrid.GetVisualContainer();
                    // Collapsing uses a fixed 30 instead of the computed value, and only when an
                    // auto height can be computed for the row.
                    if (dataGrid.GridColumnSizer.GetAutoRowHeight(item.RowIndex, m_gridRowResizingOptions, out m_autoHeight))
                        container.RowHeights[item.RowIndex] = 30;

                    container.InvalidateMeasure();
                    break;
                }
            }
            finally
            {
                // Segno l'evento come gestito
                e.Handled = true;
            }
        }

        private void Header_OnSortColumn(object sender, MouseButtonEventArgs e)
        {
            HealthPlusModel context = DataContext as HealthPlusModel;
            if (context == null)
            {
                return;
            }

            GridHeaderCellControl cell = sender as GridHeaderCellControl;
            if (cell == null)
            {
                return;
            }

            // The sort key is the column's secondary text from DinamicTextBlock, not its header;
            // this needs DataContext to be a HealthPlusModel.
            context.SortColumn(DinamicTextBlock.GetSecondaryText(cell.Column));
        }

        #endregion
    }
}
